/*
 * Keeps an ordered list of Character objects that XmlSerializer writes as a "purgatory" root with
 * one "character" element per entry. The Characters property copies the list out when writing and
 * replaces its contents when reading.
 */
using System.Collections;
using System;
using System.Xml.Serialization;

[XmlRoot("purgatory")]
public class LemmingPurgatory {
	private ArrayList lemmings;

	public LemmingPurgatory ()
	{
		lemmings = new ArrayList();
	}

	[XmlElement("character")]
	public Character[] Characters {
		get {
			Character[] characters = new Character[lemmings.Count];
			this.lemmings.CopyTo(characters);
			return characters;
		}
		set {
			// A null array leaves the current contents untouched instead of clearing them.
			if (value == null) return;
			lemmings.Clear();
			foreach (Character character in value)
				lemmings.Add(character);
		}
	}

	public int AddCharacter(Character c)
	{
		return lemmings.Add(c);
	}

	public void RemoveCharacter(Character c)
	{
		lemmings.Remove(c);
	}

	public Character GetFirstCharacter()
	{
		if (lemmings.Count > 0)
		{
			return lemmings[0] as Character;
		}

		return null;
	}

	public void RemoveFirstCharacter()
	{
		if (lemmings.Count > 0)
		{
			lemmings.RemoveAt(0);
		}
	}
}
