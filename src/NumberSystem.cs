using UnityEngine;
using UnityEngine.UI;

public class NumberSystem : MonoBehaviour {

    public NumberSystem() { }

    /// <summary>
    /// Both methods pass 2 as the second argument to NiceCurrencyFormat. The coin counter uses the
    /// TwoNumbers form.
    /// </summary>
    public static string Output(double number)
    { 
        string output = NiceCurrencyFormat.ConvertToString(number, 2);
        return output;
    }

    public static string OutputTwoNumbers(double number)
    { 
        string output = NiceCurrencyFormat.ConvertToStringTwoNumbers(number, 2);
        return output;
    }
}
