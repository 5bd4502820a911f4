/*
 * Static helpers that turn doubles into display strings through NiceCurrencyFormat, passing 2 as
 * its second argument.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberSystem : MonoBehaviour {

    public NumberSystem() { }

    public static string Output(double number)
    { 
        return NiceCurrencyFormat.ConvertToString(number, 2);
    }

    public static string OutputTwoNumbers(double number)
    { 
        return NiceCurrencyFormat.ConvertToStringTwoNumbers(number, 2);
    }
}
