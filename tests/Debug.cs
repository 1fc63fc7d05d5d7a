using Xunit;
public class DebugTests : GameTest
{
    [Fact]
    public void Dbg()
    {
        string s = Run("click SettingsButton");
        System.IO.File.WriteAllText("/tmp/dbg.txt", s + log.ToString());
    }
}
