using Xunit;

public class ConverterTests
{
	[Fact]
	public void TextToBytesGivesBackWhatBytesToTextWrote()
	{
		byte[] bytes;
		int length = Converter.TextToBytes(Converter.BytesToText(new byte[] { 1, 2, 250 }), out bytes);
		Assert.Equal(3, length);
		Assert.Equal(new byte[] { 1, 2, 250 }, bytes);
	}
}
