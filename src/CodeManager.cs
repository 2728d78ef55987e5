/*
 * Shows encoded orders. SetupOrders shifts each letter of orders by 1, or by 25 when apple is
 * true, uppercases the result, and activates either the apples or the oranges object to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class CodeManager : MonoBehaviour
{
    public static CodeManager Instance;
    public Text OrdersText;

    public GameObject apples, oranges;

    private void Awake() {
        Instance = this;
    }

    public void SetupOrders(string orders,bool apple =false) {

        OrdersText.text = apple? CalculateApple(orders).ToUpper(): CalculateOrange(orders).ToUpper();
		
		apples.SetActive(apple);
		oranges.SetActive(!apple);
    }

    public string CalculateOrange(string input) {

        string result = string.Empty;

        foreach (char c in input) {
            result += Caeser(c, 1);
        }
        return result;
    }
    public string CalculateApple(string input) {

        string result = string.Empty;

        foreach (char c in input) {
            // Shifting by 25 in a 26-letter alphabet is one step back: 'b' becomes 'a'.
            result += Caeser(c, 25);
        }
        return result;
    }
	
	
    private char Caeser(char v, int offset) {

		if (!char.IsLetter(v)) {
			return v;
		}

        char d = char.IsUpper(v) ? 'A' : 'a';
        // The shift stays within the letter's own case. 'z' with offset 1 gives (122 + 1 - 97) %
        // 26 + 97 = 97, which is 'a'.
        return (char)((((v + offset) - d) % 26) + d);
    }
}
