/*
 * Drives the HTTP Base64 encoder: digital input 0 chooses whether a line from string input 2 goes
 * out on output 0 with an Authorization header built from user name and password, taken from
 * inputs 0 and 1, or from parameters 10 and 11 when the live user name is empty.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UserModule_HTTP_BASE64_ENCODER;
using Xunit;

public class EncoderTests
{
    const string Line = "GET /ISAPI/System/deviceInfo HTTP/1.1\r\n";

    [Fact]
    public void ALineGoesOutWithBasicAuthorizationWhenEncodeIsHigh()
    {
        var changes = new List<(uint Index, string Value)>();
        var module = Host.Start<UserModuleClass_HTTP_BASE64_ENCODER>(changes);

        module.SetDigital(0, 1);
        Host.Set(module, 0, "admin");
        Host.Set(module, 1, "12345");
        Host.Set(module, 2, Line);

        // "admin:12345" has 11 characters, three groups of three plus two left over, so the
        // encoding ends in one '='.
        Assert.Equal(new[] { (0u, Line + "Authorization: Basic YWRtaW46MTIzNDU=\r\n\r\n") }, changes);
    }

    [Fact]
    public void WithEncodeLowEachWholeLineGoesOutUnchangedOnce()
    {
        var changes = new List<(uint Index, string Value)>();
        var module = Host.Start<UserModuleClass_HTTP_BASE64_ENCODER>(changes);

        // A line with no CRLF yet is held, and it goes out once the rest arrives.
        Host.Set(module, 2, "GET /ISAPI/System/");
        Assert.Empty(changes);
        Host.Set(module, 2, "time HTTP/1.1\r\n");
        // Two complete lines in one change must go out as two separate changes.
        Host.Set(module, 2, Line + "PUT /ISAPI/System/reboot HTTP/1.1\r\n");

        Assert.Equal(new[] { (0u, "GET /ISAPI/System/time HTTP/1.1\r\n"), (0u, Line), (0u, "PUT /ISAPI/System/reboot HTTP/1.1\r\n") }, changes);
    }

    [Fact]
    public void AnEmptyLiveUserNameTakesTheParametersEvenWithALivePassword()
    {
        var changes = new List<(uint Index, string Value)>();
        // Parameters 10 and 11 are set before Start, while the live user name stays empty.
        var module = Host.Start<UserModuleClass_HTTP_BASE64_ENCODER>(changes, (10, "operator"), (11, "secret"));

        module.SetDigital(0, 1);
        Host.Set(module, 1, "live-password");
        Host.Set(module, 2, Line);

        Assert.Equal(Line + "Authorization: Basic " + Base64("operator:secret") + "\r\n\r\n", module.GetOutput(0));
    }

    // "admin:12345", two characters over, is the first test's.
    [Theory]
    [InlineData("admin", "123456")]
    [InlineData("admin", "pass")]
    public void PaddingFollowsTheCharactersLeftOverAMultipleOfThree(string user, string password)
    {
        var changes = new List<(uint Index, string Value)>();
        var module = Host.Start<UserModuleClass_HTTP_BASE64_ENCODER>(changes);

        module.SetDigital(0, 1);
        Host.Set(module, 0, user);
        Host.Set(module, 1, password);
        Host.Set(module, 2, Line);

        // "admin:123456" has 12 characters and gets no padding; "admin:pass" has 10, one left
        // over, and ends in "==".
        Assert.Equal(Line + "Authorization: Basic " + Base64(user + ":" + password) + "\r\n\r\n", module.GetOutput(0));
    }

    static string Base64(string text)
    {
        // The expected header is computed here apart from the module, with ASCII bytes like the
        // module's strings.
        return Convert.ToBase64String(Encoding.ASCII.GetBytes(text));
    }
}
