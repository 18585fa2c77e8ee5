/*
 * Checks that CALVATIA sends the same alert-stream request line on output 0 for every change of
 * input 0, whatever text that change carries.
 */
using System.Collections.Generic;
using UserModule_CALVATIA;
using Xunit;

public class CalvatiaTests
{
    [Fact]
    public void EachChangeSendsTheAlertStreamRequestLine()
    {
        var changes = new List<(uint Index, string Value)>();
        var module = Host.Start<UserModuleClass_CALVATIA>(changes);

        Host.Set(module, 0, "up");
        Host.Set(module, 0, "something else entirely");

        const string line = "GET /ISAPI/Event/notification/alertStream HTTP/1.1\r\n";
        Assert.Equal(new[] { (0u, line), (0u, line) }, changes);
    }
}
