/*
 * Represents one dart result as a segment value and a multiplier, built empty, copied, parsed from
 * text such as "T20", or read back from a bit stream. Serialize writes a one-byte version tag and
 * then eight bits, and Restore reads the same layout in the same order, so the two must change
 * together. The -1 sentinel used by Invalid survives the round trip through an all-ones bit
 * pattern. ToString checks the no-score case before the invalid one.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class DartboardNumber : BitStore.Serializable
{
	[Range(0, 25)]
	public int singleValue;
	//1 == S, 2 == D, 3 == T
	[Range(0, 3)]
	public int multiplier;


	#region Constructors
	public DartboardNumber()
	{

	} // DartboardNumber

	public DartboardNumber(DartboardNumber otherNumber)
	{
		singleValue = otherNumber.singleValue;
		multiplier = otherNumber.multiplier;
	}

	//takes a string of prefix S, D or T and it's number value eg "25"
	public DartboardNumber(string desc)
	{
		// Keeps only the letters S, D, T (and commas), and a multiplier is set only when exactly
		// one letter is left: "T20" gives "T" and multiplier 3, while text with none or several
		// such letters leaves multiplier at 0.
		string newDesc = Regex.Replace(desc, "[^S,D,T]", string.Empty);
		if(newDesc == "S") multiplier = 1;
		else if(newDesc == "D") multiplier = 2;
		else if(newDesc == "T") multiplier = 3;

		// Keeps only the digits, so "T20" gives 20; text with no digits makes Int32.Parse throw a
		// FormatException.
		string newSingle = Regex.Replace(desc, "[^0-9]", string.Empty);
		singleValue = Int32.Parse(newSingle);

	} // DartboardNumber
	#endregion Constructors


	#region Serialisation
	public DartboardNumber(BitStore.Reader reader)
	{
		Restore(reader);
	} // DartboardNumber


	public void Serialize(BitStore.Writer writer)
	{
		writer.WriteByteAlignedInteger(1, 1);

		// -1 can't be stored in 5 unsigned bits, so it is written as 31, which is above the 0–25
		// range; Restore turns 31 back into -1.
		uint adjustedSingleValue = (uint)(singleValue != -1 ? singleValue : Mathf.Pow(2.0f, 5.0f) - 1);
		writer.WriteBits(adjustedSingleValue, 5);

		uint adjustedMultiplier = (uint)(multiplier != -1 ? multiplier : Mathf.Pow(2.0f, 3.0f) - 1);
		writer.WriteBits(adjustedMultiplier, 3);

	} // Serialize


	public void Restore(BitStore.Reader reader)
	{
		uint uniqueVersionTag = (uint)reader.ReadByteAlignedInteger(1);			// this is the first piece of data ALL saves should have

		RestoreVersion1(reader, (int)uniqueVersionTag);
	} // Restore

	private void RestoreVersion1(BitStore.Reader reader, int versionBeingLoaded)
	{
		uint ss = (uint)reader.ReadBits(5);
		singleValue = (ss != Mathf.Pow(2.0f, 5.0f) - 1) ? (int)ss : -1;
		
		uint mm = (uint)reader.ReadBits(3);
		// The 3-bit multiplier uses the same mapping with 7, so Invalid() round-trips as -1 and
		// -1.
		multiplier = (mm != Mathf.Pow(2.0f, 3.0f) - 1) ? (int)mm : -1;
	} // RestoreVersion1
	#endregion Serialisation


	public static DartboardNumber NoScore()
	{
		DartboardNumber newDart = new DartboardNumber();
		newDart.singleValue = 0;
		newDart.multiplier = 0;
		return newDart;
	}


	public bool IsNoScore()
	{
		return (singleValue == 0 || multiplier == 0) ? true : false;
	}


	public static DartboardNumber Invalid()
	{
		DartboardNumber newDart = new DartboardNumber();
		newDart.singleValue = -1;
		newDart.multiplier = -1;
		return newDart;
	}


	public bool IsInvalid()
	{
		return (singleValue == -1 || multiplier == -1) ? true : false;
	}


	public override string ToString()
	{
		string desc = string.Empty;

		if(IsNoScore())
			return "No Score";
		if(IsInvalid())
			return "Invalid";

		// Multiplier 1 or 2 with 25 gives the bull names: multiplier 2 and 25 prints "Bull", and
		// multiplier 3 and 20 prints "T20". Any other multiplier falls through to "No Score".
		switch(multiplier)
		{
			case 1:
				if(singleValue == 25)
					desc = "OBull";                 //added this for the Outer bull - single 25
				else
					desc = "S" + singleValue;
				break;
			case 2:
				if(singleValue == 25)
					desc = "Bull";                  //and Inner Bull - double 25
				else
					desc = "D" + singleValue;
				break;
			case 3:
				desc = "T" + singleValue;
				break;
			default:
				desc = "No Score";
				break;
		}

		return desc;
	}


	public bool IsEqualToDartboardNumber(DartboardNumber otherNumber)
	{
		if(otherNumber == null)
			return false;

		if(this.multiplier != otherNumber.multiplier)
			return false;

		if(this.singleValue != otherNumber.singleValue)
			return false;

		return true;
	} // IsEqualToDartboardNumber
} // class DartboardNumber
