/*
 * Reads three probability lists from a response and exposes them through the Key and DataString
 * overrides of the secure base. InitializeFromJSONHashtable first runs the base handling, then
 * fills each list with ParseArrayInt or ParseArray and logs its contents. DataString needs that
 * call to have happened, because the lists start as null.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class WSResponseRewardProbabilities : WSAbstractResponseSecure
{
	public WSResponseRewardProbabilities() : base()
	{
	}

	private static readonly Logger log = new Logger(typeof(WSResponseRewardProbabilities));

	public override string Key
	{
		get
		{
			return "REWARD_PROBABILITIES_KEY_PLACEHOLDER";
		}
	}

	public override string DataString
	{
		get
		{
			// Concatenates every value with no separators, in the order consumables, coins, reward
			// types, e.g. [10,20], [5] and ["a","b"] give "10205ab"; the capacity is only a
			// starting size.
			var sb = new StringBuilder(ConsumableAmountsProbability.Count + CoinAmountsProbability.Count + RewardTypesProbability.Count * 5);
			ConsumableAmountsProbability.ForEach(v => sb.Append(v));
			CoinAmountsProbability.ForEach(v => sb.Append(v));
			RewardTypesProbability.ForEach(v => sb.Append(v));
			return sb.ToString();
		}
	}

	public List<int> ConsumableAmountsProbability
	{
		get;
		set;
	}

	public List<int> CoinAmountsProbability
	{
		get;
		set;
	}

	public List<string> RewardTypesProbability
	{
		get;
		set;
	}

	public override void InitializeFromJSONHashtable(Hashtable jsonHashtable)
	{
		base.InitializeFromJSONHashtable(jsonHashtable);

		this.ConsumableAmountsProbability = new List<int>();
		this.CoinAmountsProbability = new List<int>();
		this.RewardTypesProbability = new List<string>();

		this.ParseArrayInt(jsonHashtable, "ConsumableAmountsProbability", ConsumableAmountsProbability);
		string debugString = string.Empty;
		// Builds a dump of the parsed values for the info log, e.g. "1, 2, " with a trailing
		// separator.
		this.ConsumableAmountsProbability.ForEach(item => debugString += item + ", ");
		log.InfoJG("debugStringA = " + debugString);

		this.ParseArrayInt(jsonHashtable, "CoinAmountsProbability", CoinAmountsProbability);
		debugString = string.Empty;
		this.CoinAmountsProbability.ForEach(item => debugString += item + ", ");
		log.InfoJG("debugStringB = " + debugString);

		this.ParseArray(jsonHashtable, "RewardTypesProbability", RewardTypesProbability);
		debugString = string.Empty;
		this.RewardTypesProbability.ForEach(item => debugString += item + ", ");
		log.InfoJG("debugStringC = " + debugString);
	}

	/// <summary>
	/// Each element must be a boxed double, so 2.0 becomes 2 and 2.7 becomes 2. Any other type
	/// throws InvalidCastException, and the catch empties the list so no partial result remains. A
	/// null array leaves the list empty and logs an error.
	/// </summary>
	void ParseArrayInt(Hashtable jsonHashtable, string jsonKey, List<int> amountsList)
	{
		if (amountsList == null)
		{
			log.Error(Logger.User.Fendario, "amountsList == null");
			return;
		}
		amountsList.Clear();
		try
		{
			var amountsArray = JSONTools.GetArrayList(jsonHashtable, jsonKey);
			if (amountsArray != null)
			{
				foreach (var a in amountsArray)
				{
					amountsList.Add((int)(double)a);
				}
			}
			else
			{
				log.Error(Logger.User.Fendario, "amountsArray == null");
			}
		}
		catch (System.Exception e)
		{
			amountsList.Clear();
			log.Error(Logger.User.Fendario, "Caught exception while decoding array. Exception: " + e.ToString());
		}
	}

	/// <summary>
	/// Follows the same steps as ParseArrayInt, but each element is cast straight to T, so a JSON
	/// number read into a List&lt;string&gt; throws and the list is cleared.
	/// </summary>
	void ParseArray<T>(Hashtable jsonHashtable, string jsonKey, List<T> amountsList)
	{
		if (amountsList == null)
		{
			log.Error(Logger.User.Fendario, "amountsList == null");
			return;
		}
		amountsList.Clear();
		try
		{
			var amountsArray = JSONTools.GetArrayList(jsonHashtable, jsonKey);
			if (amountsArray != null)
			{
				foreach (T a in amountsArray)
				{
					amountsList.Add(a);
				}
			}
			else
			{
				log.Error(Logger.User.Fendario, "amountsArray == null");
			}
		}
		catch (System.Exception e)
		{
			amountsList.Clear();
			log.Error(Logger.User.Fendario, "Caught exception while decoding array. Exception: " + e.ToString());
		}
	}
}
