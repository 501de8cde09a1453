/*
 * Records the throws of one turn in throw order. Serialize writes a one-byte version, a one-byte
 * throw count and then each throw, and Restore reads back that same layout. Callers usually append
 * an empty throw with AddThrow and then fill in the entry that LastThrow returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerTurnInfo : BitStore.Serializable
{
  public readonly List<PlayerThrowInfo> throws = new List<PlayerThrowInfo>();


  public PlayerTurnInfo() {}


  public PlayerTurnInfo(BitStore.Reader reader)
  {
    Restore(reader);
  }


  public override string ToString() {
    string summary = string.Empty;
    int count = 0;
    foreach (PlayerThrowInfo throwInfo in throws)
    {
      if (count > 0)
        summary += "  ";
      // A throw added with AddThrow() and not yet scored has no numberHit and adds nothing.
      summary += throwInfo.numberHit;
      ++count;
    }
    return summary;
  }


  public void Serialize(BitStore.Writer writer)
  {
    // data structure version
    writer.WriteByteAlignedInteger(1, 1);

    // The count takes a single byte, so a turn holds 0 to 255 throws.
    writer.WriteByteAlignedInteger((ulong) throws.Count, 1);
    foreach (PlayerThrowInfo throwInfo in throws)
      throwInfo.Serialize(writer);
  }


  public void Restore(BitStore.Reader reader)
  {
    int versionBeingLoaded = (int) reader.ReadByteAlignedInteger(1);

    // restore current version
    RestoreVersion1(reader, versionBeingLoaded);
  }

  private void RestoreVersion1(BitStore.Reader reader, int versionBeingLoaded)
  {
    int numThrows = (int) reader.ReadByteAlignedInteger(1);
    // Clearing first means restoring into a used turn replaces its throws instead of adding to
    // them.
    throws.Clear();
    for (int i = 0; i < numThrows; ++i)
    {
      throws.Add(new PlayerThrowInfo(reader));
    }
  }


  public void AddThrow()
  {
    PlayerThrowInfo info = new PlayerThrowInfo();
    throws.Add(info);
  }


  public void AddThrow(PlayerThrowInfo throwInfo)
  {
    throws.Add(throwInfo);
  }


  public PlayerThrowInfo LastThrow 
  {
    get {
      // An empty turn gives null.
      if (throws.Count <= 0)
        return null;
      return throws[throws.Count - 1];
    }
  }


  public DartboardNumber[] NumbersHit()
  {
    List<DartboardNumber> numbers = new List<DartboardNumber>();
    foreach (PlayerThrowInfo throwInfo in throws)
    {
      // Only throws that have been scored are returned, so the array can be shorter than throws.
      if (throwInfo.numberHit != null)
        numbers.Add(throwInfo.numberHit);
    }
    return numbers.ToArray();
  }
}
