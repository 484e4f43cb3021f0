/*
 * Builds names from consonant, doubled vowel, consonant, vowel, a space, consonant, doubled vowel,
 * with both first letters in upper case, giving names such as "Baaku Tee".
 */
using UnityEngine;

public class RandomNameGenerator {
	public static string getRandomName ()
	{

		string name = string.Empty;
		name += getRandomConsonant().ToUpper();
		string vow = getRandomVowel();
		name += vow + vow;
		name += getRandomConsonant();
		name += getRandomVowel();
		name += " ";
		name += getRandomConsonant().ToUpper();
		vow = getRandomVowel();
		name += vow + vow;

		return name;
	}

	public static string getRandomVowel ()
	{
		// Both bounds are included, so each of the five vowels has an equal chance.
		int r = getRandomBetween(1, 5);

		switch (r) {
		case 1:
			return "a";
		case 2:
			return "e";
		case 3:
			return "i";
		case 4:
			return "o";
		default:
			return "u";
		}
	}

	public static string getRandomConsonant ()
	{
		// 97 to 122 are the ASCII codes of 'a' to 'z'. Draws that land on a vowel are redrawn, so
		// 'y' counts as a consonant.
		char c = (char)getRandomBetween(97, 122);

		while (isCharVowel(c)) {
			c = (char)getRandomBetween(97, 122);
		}
		return string.Empty + c.ToString();
	}

	public static bool isCharVowel (char letter)
	{
		if (letter == 'a' || letter == 'e' || letter == 'i' || letter == 'o' || letter == 'u') {
			return true;
		}

		return false;
	}

	public static int getRandomBetween (int lb, int ub)
	{
		// Both bounds included: the int Range excludes its maximum.
		return UnityEngine.Random.Range(lb, ub + 1);
	}
}
