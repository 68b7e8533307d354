/*
 * Draws a non-negative integer as digit sprites, one decimal digit for each GameObject slot,
 * filled left to right.
 */
using UnityEngine;

public class ShowText : MonoBehaviour
{
    public static void SetScore(int _value, GameObject[] _go_numbers, Sprite[] _numbers){
		char[] _keyNums;
		_keyNums = _value.ToString().ToCharArray();
		// If there are more digits than slots, only the leading digits are kept. For example, 1234
		// with three slots shows 123.
		if (_keyNums.Length > _go_numbers.Length)
		{
            _keyNums = _value.ToString().Substring(0, _go_numbers.Length).ToCharArray();
		}

		for (int i = 0; i < _keyNums.Length; i++)
		{
			int _keyNum = int.Parse (_keyNums[i].ToString());
			
			_go_numbers[i].GetComponent<SpriteRenderer> ().sprite = _numbers[_keyNum];
		}
		// Slots past the last digit get a null sprite, so a shorter number leaves no digits from
		// an earlier value.
		for (int i = _keyNums.Length; i < _go_numbers.Length; i++)
		{
            _go_numbers[i].GetComponent<SpriteRenderer>().sprite = null;
		}
    }
}
