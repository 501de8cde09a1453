using UnityEngine;

public class PlayerThrowInfo : BitStore.Serializable
{
  public string replaySequenceGUID; // uuid v4 identifier for the replay

  // the number player was trying to score on
  public DartboardNumber targetNumber;
  // the number that was scored
  public DartboardNumber numberHit;

  // the point of the dart where it hit the surface of the dartboard
  public Vector3 pointHit;

  public PlayerThrowInfo() {}

  public PlayerThrowInfo(BitStore.Reader reader)
  {
    Restore(reader);
  }

  public void Serialize(BitStore.Writer writer)
  {
    // data structure version
    writer.WriteByteAlignedInteger(1, 1);

    // targetNumber
    if (targetNumber == null)
      DartboardNumber.Invalid().Serialize(writer);
    else
      targetNumber.Serialize(writer);

    // numberHit
    if (numberHit == null)
      DartboardNumber.Invalid().Serialize(writer);
    else
      numberHit.Serialize(writer);

    // pointHit
    int pointXInt = (int) (pointHit.x * 65536.0f);
    // Fixed point with 16 fractional bits: 1.5 becomes 98304; the cast truncates toward zero, so
    // precision is 1/65536 and a value beyond about ±32768 overflows the int.
    int pointYInt = (int) (pointHit.y * 65536.0f);
    int pointZInt = (int) (pointHit.z * 65536.0f);
    // Negative ints are written as their 32-bit two's complement in 4 bytes; the reader casts back
    // through uint and int to recover the sign.
    writer.WriteByteAlignedInteger((ulong) pointXInt, 4);
    writer.WriteByteAlignedInteger((ulong) pointYInt, 4);
    writer.WriteByteAlignedInteger((ulong) pointZInt, 4);
  }

  public void Restore(BitStore.Reader reader)
  {
    // The version byte is read but only the version 1 layout is ever restored.
    int versionBeingLoaded = (int) reader.ReadByteAlignedInteger(1);

    // restore current version
    RestoreVersion1(reader, versionBeingLoaded);
  }

  private void RestoreVersion1(BitStore.Reader reader, int versionBeingLoaded)
  {
    // Invalid placeholders stand for null fields, which Serialize writes that way, so a null
    // round-trips as null.
    targetNumber = new DartboardNumber(reader);
    if (targetNumber.IsInvalid())
      targetNumber = null;

    numberHit = new DartboardNumber(reader);
    if (numberHit.IsInvalid())
      numberHit = null;

    ulong pointX = reader.ReadByteAlignedInteger(4);
    ulong pointY = reader.ReadByteAlignedInteger(4);
    ulong pointZ = reader.ReadByteAlignedInteger(4);
    // The uint then int cast restores the sign, so 0xFFFF0000 reads back as -65536 and gives -1.0.
    pointHit.x = (float) (int) (uint) pointX / 65536.0f;
    pointHit.y = (float) (int) (uint) pointY / 65536.0f;
    pointHit.z = (float) (int) (uint) pointZ / 65536.0f;
  }
}
