/*
 * Feeds a device-information XML reply to input 0 of the device-info parser, whole, split in two,
 * or twice, and checks which outputs change, in what order and with what text.
 */
using System.Collections.Generic;
using UserModule_XMLPARSER___SOLDEVO_DEVICE_INFO;
using Xunit;

public class DeviceInfoTests
{
    const string Reply = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n<DeviceInfo version=\"2.0\" xmlns=\"urn:example:device\">\r\n"
        + "<deviceName>Front Door</deviceName>\r\n<deviceID>8a7f0c2e-0001</deviceID>\r\n<model>VDP-100</model>\r\n"
        + "<serialNumber>VDP1002026120001</serialNumber>\r\n<macAddress>00:11:22:33:44:55</macAddress>\r\n"
        + "<firmwareVersion>V1.5.2</firmwareVersion>\r\n<firmwareReleasedDate>build 170725</firmwareReleasedDate>\r\n</DeviceInfo>";

    /// <summary>
    /// The expected changes follow the order of the reply's elements, not the output indexes;
    /// deviceID gets no output.
    /// </summary>
    static readonly (uint, string)[] Parsed =
    {
        (0, "Front Door"), (1, "VDP-100"), (5, "VDP1002026120001"), (2, "00:11:22:33:44:55"), (3, "V1.5.2"), (4, "build 170725"),
    };

    [Fact]
    public void AWholeReplySetsTheSixOutputsAndNothingForOtherElements()
    {
        var changes = new List<(uint Index, string Value)>();
        var module = Host.Start<UserModuleClass_XMLPARSER___SOLDEVO_DEVICE_INFO>(changes);

        Host.Set(module, 0, Reply);

        Assert.Equal(Parsed, changes);
    }

    [Fact]
    public void AReplySplitInsideAClosingTagIsParsedWholeWhenTheRestArrives()
    {
        var changes = new List<(uint Index, string Value)>();
        var module = Host.Start<UserModuleClass_XMLPARSER___SOLDEVO_DEVICE_INFO>(changes);
        // The split falls inside the closing tag </firmwareReleasedDate>, after "</firmware", so
        // the first part holds five complete elements.
        int split = Reply.IndexOf("ReleasedDate>\r\n");

        Host.Set(module, 0, Reply.Substring(0, split));
        // The half-closed sixth element must give no output until its tag is complete.
        Assert.Equal(Parsed[..5], changes);

        Host.Set(module, 0, Reply.Substring(split));
        Assert.Equal(Parsed, changes);
    }

    [Fact]
    public void AfterAReplyEndingInALineBreakTheNextReplyIsParsed()
    {
        var changes = new List<(uint Index, string Value)>();
        var module = Host.Start<UserModuleClass_XMLPARSER___SOLDEVO_DEVICE_INFO>(changes);

        Host.Set(module, 0, Reply + "\r\n");
        Host.Set(module, 0, Reply.Replace("Front Door", "Back Gate") + "\r\n");

        // The second reply comes after a trailing CRLF and must still be parsed; GetOutput reads
        // the latest value of output 0.
        Assert.Equal("Back Gate", module.GetOutput(0));
    }
}
