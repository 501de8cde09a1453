/*
 * Checks that saved data reads back unchanged: two DartboardNumbers written in sequence to one
 * BitStore writer come back in the same order from its bytes, and CSV rows with a line break
 * inside a field parse back equal after a round trip through a temporary file.
 */
using System.Collections.Generic;
using System.IO;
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
        // The reader consumes the values in the order they were written, so the two reads below
        // must follow the same order.
        var reader = new BitStore.Reader(writer.ToByteArray());

        Assert.True(treble.IsEqualToDartboardNumber(new DartboardNumber(reader)));
        Assert.True(bull.IsEqualToDartboardNumber(new DartboardNumber(reader)));
    }

    [Fact]
    public void CsvRowsWithALineBreakInAFieldReadBackAsWritten()
    {
        string file = Path.GetTempFileName();
        var rows = new List<List<string>> { new List<string> { "Finals night", "Doors open at 7\nDarts at 8" }, new List<string> { "Next", "Soon" } };

        new CSVHelper.Writer(file).Write(rows);

        Assert.Equal(rows, new CSVHelper.Reader(file).Parse());
    }
}
