/*
 * Feeds event notifications to input 0 of the doorbell parser and checks the outputs it sets for
 * each element, whether the element arrives whole or split across two changes.
 */
using System.Collections.Generic;
using UserModule_XMLPARSER___SOLDEVO_DOORBELL;
using Xunit;

public class DoorbellTests
{
    [Fact]
    public void AWholeNotificationSetsTheTenOutputs()
    {
        var changes = new List<(uint Index, string Value)>();
        var module = Host.Start<UserModuleClass_XMLPARSER___SOLDEVO_DOORBELL>(changes);

        Host.Set(module, 0, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n<EventNotificationAlert version=\"2.0\" xmlns=\"urn:example:event\">\r\n"
            + "<ipAddress>192.0.2.20</ipAddress>\r\n<portNo>80</portNo>\r\n<protocol>HTTP</protocol>\r\n<macAddress>00:11:22:33:44:66</macAddress>\r\n"
            + "<channelID>1</channelID>\r\n<dateTime>2026-12-13T14:05:09+01:00</dateTime>\r\n<activePostCount>1</activePostCount>\r\n"
            + "<eventType>videoloss</eventType>\r\n<eventState>inactive</eventState>\r\n<eventDescription>videoloss alarm</eventDescription>\r\n"
            + "<serialNumber>VDP1002026120001</serialNumber>\r\n</EventNotificationAlert>\r\n");

        // The changes follow the notification's order, so eventState (8) comes before
        // eventDescription (7); channelID gives no change, and the "1" on output 5 is
        // activePostCount, which comes after dateTime.
        Assert.Equal(new[]
        {
            (0u, "192.0.2.20"), (1u, "80"), (2u, "HTTP"), (3u, "00:11:22:33:44:66"), (4u, "2026-12-13T14:05:09+01:00"),
            (5u, "1"), (6u, "videoloss"), (8u, "inactive"), (7u, "videoloss alarm"), (9u, "VDP1002026120001"),
        }, changes);
    }

    [Fact]
    public void AnElementSplitAcrossTwoChangesIsSetWhenTheSecondArrives()
    {
        var changes = new List<(uint Index, string Value)>();
        var module = Host.Start<UserModuleClass_XMLPARSER___SOLDEVO_DOORBELL>(changes);

        Host.Set(module, 0, "<portNo>80</port");
        // While the closing tag of portNo is incomplete, nothing is output.
        Assert.Empty(changes);
        Host.Set(module, 0, "No>\r\n<channelID>1</channelID>\r\n");

        // The channelID element arrives complete in the same change yet gives no output, so only
        // portNo appears.
        Assert.Equal(new[] { (1u, "80") }, changes);
    }
}
