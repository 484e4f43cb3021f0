using Xunit;
using Xunit.Abstractions;
public class ScratchTests : GameTest
{
	readonly ITestOutputHelper o;
	public ScratchTests(ITestOutputHelper o) { this.o = o; }
	[Fact]
	public void Dump()
	{
		StartGame();
		o.WriteLine(Run("wait 2", "screen"));
		o.WriteLine("-----");
		o.WriteLine(Run("click /popup_helper/popup_ok(Clone)/button_ok", "wait 1", "click button_highscores", "wait 1", "screen"));
	}
}
