using Xunit;

public class SavedStateTests
{
    [Fact]
    public void DartboardNumbersSurviveABitStoreRoundTrip()
    {
        var treble = new DartboardNumber("T20");
        var bull = new DartboardNumber("D25");

        var writer = new BitStore.Writer();
        treble.Serialize(writer);
        bull.Serialize(writer);
        var reader = new BitStore.Reader(writer.ToByteArray());

        Assert.True(treble.IsEqualToDartboardNumber(new DartboardNumber(reader)));
        Assert.True(bull.IsEqualToDartboardNumber(new DartboardNumber(reader)));
    }
}
