using Xunit;

public class GarageTests
{
    [Fact]
    public void G1_BootShowsMenuAndTakesTheFirstStartDeductionOnce()
    {
        Session first = new Session();
        Assert.Contains("MenuView:", first.Play("show"));
        Assert.Contains("txtPlayerCoin=960", first.Play("click btnPlay\nshow"));
        Session again = new Session(first.DataDir);
        Assert.Contains("txtPlayerCoin=960", again.Play("click btnPlay\nshow"));
    }
}
