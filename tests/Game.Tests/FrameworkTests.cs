/*
 * Tests the message center while its listener list changes during delivery. Also tests the JSON
 * forms config reader, both on a path it cannot read and on the count it reads from the real forms
 * file.
 */
using System.Collections.Generic;
using Xunit;

public class FrameworkTests : World
{
    [Fact]
    public void ListenerAddedDuringDeliveryDoesNotBreakIt()
    {
        MessageCenter.RemoveAllMsgListener();
        var heard = new List<string>();
        MessageCenter.AddMsgListener("T", p =>
        {
            heard.Add("first");
            // A listener added while "T" is being delivered does not hear that send. It first
            // hears the next send, after the two listeners that were already there.
            MessageCenter.AddMsgListener("T", q => heard.Add("late"));
        });
        MessageCenter.AddMsgListener("T", p => heard.Add("second"));
        MessageCenter.SendMessage("T", new KeyValuesUpdate("k", 1));
        Assert.Equal(new[] { "first", "second" }, heard);
        MessageCenter.SendMessage("T", new KeyValuesUpdate("k", 1));
        Assert.Equal(new[] { "first", "second", "first", "second", "late" }, heard);
        MessageCenter.RemoveAllMsgListener();
        // After RemoveAllMsgListener a send reaches no one, so the count stays at five.
        MessageCenter.SendMessage("T", new KeyValuesUpdate("k", 1));
        Assert.Equal(5, heard.Count);
    }

    [Fact]
    public void FormsConfigThatCannotBeReadThrowsJsonAnalysisException()
    {
        Assert.Throws<JsonAnalysisException>(() => new ConfigManagerByJson("Config/UIForm/Missing"));
        Assert.Equal(19, new ConfigManagerByJson(Const.PATH_FORM).GetAppSettingMaxNumber());
    }
}
