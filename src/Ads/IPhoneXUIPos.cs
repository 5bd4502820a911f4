/*
 * Empty component: it declares only a parameterless constructor with no body.
 */
using UnityEngine;


namespace Ads
{
    public class IPhoneXUIPos : MonoBehaviour
    {
 
        public IPhoneXUIPos()
        {
        }
    }
}
