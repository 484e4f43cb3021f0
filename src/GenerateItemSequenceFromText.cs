/*
 * Produces new item sequences from the string that EncodeItemSequenceAsText encoded from the
 * scene, and shows one of them as a row of objects. Start reads the encoded input and then,
 * generateRepititions times, resets the generator, seeds it with a random window of order
 * characters and appends generateLength characters. GenerateNextCharacter draws each character in
 * proportion to how often it followed the current window in the input. All runs are logged and
 * collected in AllOutput, and Generate3dPreview builds the preview from one more independent run.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;

/// <summary>
/// Class for function GenerateItemSequenceFromText.GenerateNextCharacter
/// </summary>
public class GenerateItemSequenceFromText : MonoBehaviour
{
	private readonly Logger log = new Logger(typeof(GenerateItemSequenceFromText));

	public ItemToTextDictionary itemToTextDictionary;
	public EncodeItemSequenceAsText encodeItemSequenceAsText;

	/// <summary>
	/// Stands in for characters that have no prefab, such as the '*' written on a miss.
	/// </summary>
	public GameObject failOrMissItemPrefab;

	/// <summary>
	/// Window length, meaning how many preceding characters a prediction looks at. The input must
	/// be longer than this for a seed window to be drawn.
	/// </summary>
	public int order = 5;
	public int generateLength = 50;

	public int generateRepititions = 3;

	public float previewItemsYOffset = -130.0f;

	private string inputString = string.Empty;
	private string inputDictionary = string.Empty;
    private int NumElements { get; set; }
    private Dictionary<string, int> Probabilities { get; set; }
    private List<PrefabCharacterPair> PrefabToCharacterMap { get; set; }
    private string CurrentString { get; set; }
    private string OutputString { get; set; }
    private List<string> AllCharacters { get; set; }
    private int NumHits { get; set; }
    private int NumMisses { get; set; }
    private int NumFails { get; set; }
    private StringBuilder AllOutput { get; set; }
    
	/// <summary>
	/// Relies on the encoder's Awake having filled EncodedSequence and SequenceDictionaryJson
	/// before this runs.
	/// </summary>
	public void Start()
	{
		AllOutput = new StringBuilder();

		inputString = encodeItemSequenceAsText.EncodedSequence;
		inputDictionary = encodeItemSequenceAsText.SequenceDictionaryJson;
		log.Info(Logger.User.All, "Input: '" + inputString + "'");

		AllOutput.Append("Settings: order = " + order.ToString() +
			", generateLength = " + generateLength.ToString() +
			", generateRepititions = " + generateRepititions.ToString() + "\n");

		AllOutput.Append("Input: '" + inputString + "'\n");
		AllOutput.Append("Dictionary: '" + inputDictionary + "'\n");

		for (int i = 0; i < generateRepititions; i++)
		{
			// Each run calls ResetGenerator, so the hits, misses and fails logged here belong to
			// that run only.
			OutputString = GenerateTextualOutput();
			log.Info(Logger.User.All, "Output: '" + OutputString + "' - Hits: " + NumHits + ", Misses: " + NumMisses + ", Fails: " + NumFails);

			AllOutput.Append("Output: '" + OutputString + "' - Hits: " + NumHits + ", Misses: " + NumMisses + ", Fails: " + NumFails +"\n");
		}

		Generate3dPreview();
    }

	/// <summary>
	/// Seeds the window with a random input substring of length order; this seed also becomes the
	/// first characters of the output.
	/// </summary>
	private void ResetGenerator()
	{
		PrefabToCharacterMap = new List<PrefabCharacterPair>(itemToTextDictionary.prefabToCharacterMap);
		NumElements = PrefabToCharacterMap.Count;

		Probabilities = new Dictionary<string, int>();

		CurrentString = inputString.Substring(UnityEngine.Random.Range(0, inputString.Length - order), order);

		AllCharacters = new List<string>();
		PrefabToCharacterMap.ForEach(item => AllCharacters.Add(item.character));

		NumHits = 0;
		NumMisses = 0;
		NumFails = 0;
	}

	private string GenerateTextualOutput()
	{
		ResetGenerator();

		// The output starts with the seed, so with order 5 and generateLength 50 and
		// single-character entries it has 55 characters.
		OutputString = CurrentString;
		for (int i = 0; i < generateLength; i++)
		{
			OutputString += GenerateNextCharacter();
		}

		return OutputString;
	}


	private void Generate3dPreview()
	{
		// Any earlier preview root with this name is destroyed before a new one is created.
		string itemsAssemblyName = "3d_preview";
		GameObject previewGO = GameObject.Find(itemsAssemblyName);
		if (previewGO != null) Destroy(previewGO);
		previewGO = new GameObject(itemsAssemblyName);

        // A fresh run, so the preview is independent of the outputs logged in Start.
        string itemSequence = GenerateTextualOutput();
        for (int j = 0; j < itemSequence.Length; j++)
        {
            PrefabCharacterPair prefabCharacterPair = PrefabToCharacterMap.Find(item => item.character == itemSequence[j].ToString());

            GameObject prefabGO = null;
            if (prefabCharacterPair != null) prefabGO = prefabCharacterPair.prefab;
            // Characters without a pair, or whose pair has a null prefab, fall back to
            // failOrMissItemPrefab.
            if (prefabGO == null) prefabGO = failOrMissItemPrefab;

            float previewHeight = 0.0f;
            if (encodeItemSequenceAsText.ItemSampleHeights.ContainsKey(prefabGO.name))
            {
                previewHeight = encodeItemSequenceAsText.ItemSampleHeights[prefabGO.name];
            }
            // Items are spaced 4 units apart on x and lifted by the height sampled from the scene
            // for that prefab name, or by 0 if no height was recorded.
            GameObject newGO = (GameObject)Instantiate(prefabGO, new Vector3(j * 4, previewItemsYOffset + previewHeight, 0), Quaternion.identity);
            newGO.transform.parent = previewGO.transform;
        }
    }

	private string GenerateNextCharacter()
	{
        // Counts start at zero for every mapped character; a follower that is not in the map makes
        // the indexer below throw.
        Probabilities = new Dictionary<string, int>();
        foreach (PrefabCharacterPair prefabCharacterPair in PrefabToCharacterMap)
		{
			Probabilities.Add(prefabCharacterPair.character, 0);
		}

		// Collect probabilites
		int index = inputString.IndexOf(CurrentString);
		int numOccurrences = 0;
		while (index >= 0)
		{
			// The next index is near the end of our input string ==> No next character available. 
			// We cannot calculate the probability, or would need to wrap around
			int nextCharIndex = index + order;
			if (nextCharIndex < inputString.Length)
			{
				// This code is here to handle the no next character issue (starting to get ugliness through edge cases)
				char nextCharChar = inputString[index + order];
				string nextCharString = nextCharChar.ToString();

				Probabilities[nextCharString]++;

				// Searching from index + 1 also finds overlapping matches of the window.
				index = inputString.IndexOf(CurrentString, index + 1);

				numOccurrences++;
			}
			else
			{
				break;
			}
		}

		string debugProbString = string.Empty;
		foreach (KeyValuePair<string, int> kv in Probabilities)
		{
			debugProbString += kv.Key + ":" + kv.Value + ", ";
		}

		// Generate next character by using the probabilities
		string nextCharacter = "$";
		if (numOccurrences > 0)
		{
			// Worked draw: counts x:3 and y:1 give numOccurrences 4. If x is enumerated first, a
			// draw of 1 to 3 reaches zero or less on x, while a draw of 4 leaves 1 after x and
			// stops on y.
			int randomIndex = UnityEngine.Random.Range(1, numOccurrences + 1);
			foreach (KeyValuePair<string, int> kv in Probabilities)
			{
				if (kv.Value == 0)
				{
					continue;
				}

				randomIndex -= kv.Value;
				if (randomIndex <= 0)
				{
					nextCharacter = kv.Key;
					NumHits++;
					break;
				}
			}
		}
		else
		{
			// No occurrence had a follower, so '*' is written.
			NumMisses++;
			nextCharacter = "*";  // No Input string matched. IMPORTANT! Could do some fancy layout stuff here!
		}

		if (nextCharacter == "$" || nextCharacter == "&")
		{
			NumFails++;
		}

		// Appending and then dropping the first character keeps the window at order characters:
		// 'abcde' plus 'f' becomes 'bcdef'.
		CurrentString += nextCharacter;
		CurrentString = CurrentString.Remove(0, 1);


		return nextCharacter;
	}
}
