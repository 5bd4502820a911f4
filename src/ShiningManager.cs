/*
 * Sends start and stop requests for a shine effect to one of five ShineEffect references, chosen
 * by the Shine value. A start only goes through when the matching per-button flag is true. A stop
 * always goes through, whatever the flag says. A Shine value with no case is ignored by both
 * methods. The flags and references are public fields, so they can be set in the inspector or by
 * other code.
 */
using UnityEngine;

public class ShiningManager : SingletonBehaviour<ShiningManager>
{
    public bool minionShineEnable;
    public bool upradesShineEnable;
    public bool dressingRoomShineEnable;
    public bool boxShineEnable;
    public bool welcomeBundleShineEnable;

    public ShineEffect minionBtn;
    public ShineEffect upgradesBtn;
    public ShineEffect dressingRoomBtn;
    public ShineEffect boxIndicator;
    public ShineEffect welcomeBundleBadge;    

    /// <summary>
    /// For example, StartShine(Shine.BoxIndicator) does nothing while boxShineEnable is false. When
    /// the flag is true it calls boxIndicator.startShine().
    /// </summary>
    public void StartShine(Shine shine)
    {
        switch (shine)
        {
            case Shine.MinionBtn:
                if (minionShineEnable)
                    minionBtn.startShine();
                break;
            case Shine.UpgradesBtn:
                if (upradesShineEnable)
                    upgradesBtn.startShine();
                break;
            case Shine.DressingRoomBtn:
                if (dressingRoomShineEnable)
                    dressingRoomBtn.startShine();
                break;
            case Shine.BoxIndicator:
                if (boxShineEnable)
                    boxIndicator.startShine();
                break;
            case Shine.WelcomeBundleBadge:
                if (welcomeBundleShineEnable)
                    welcomeBundleBadge.startShine();
                break;
        }
    }

    /// <summary>
    /// Stops are not gated by the flags. Clearing a flag after a shine has started does not stop
    /// that shine, but a stop request still does.
    /// </summary>
    public void StopShine(Shine shine)
    {
        switch (shine)
        {
            case Shine.MinionBtn:
                minionBtn.stopShine();
                break;
            case Shine.UpgradesBtn:
                upgradesBtn.stopShine();
                break;
            case Shine.DressingRoomBtn:
                dressingRoomBtn.stopShine();
                break;
            case Shine.BoxIndicator:
                boxIndicator.stopShine();
                break;
            case Shine.WelcomeBundleBadge:
                welcomeBundleBadge.stopShine();
                break;
        }
    }
}
