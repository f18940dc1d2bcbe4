/*
 * Tests NetworkManager's time, address and country lookups against a local web server, and
 * readTipData's hints for each UI language. Wait runs the engine until a task finishes and then
 * returns the task's result.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class NetworkAndHintTests
{
    static T Wait<T>(Task<T> task)
    {
        Assert.True(Engine.RunUntil(() => task.IsCompleted));
        return task.Result;
    }

    [Fact]
    public void NetworkTimeAddressAndCountryComeFromTheWebStandIn()
    {
        // Start(0) returns the port used to build the proxy address through which the lookups
        // reach the local server.
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + WebStandIn.Start(0));
        // The network time must be within five seconds of the local clock.
        Assert.InRange(Wait(NetworkManager.GetTimeAsync()), DateTime.Now.AddSeconds(-5), DateTime.Now.AddSeconds(5));
        Assert.Equal("127.0.0.1", Wait(NetworkManager.GetIP()).Trim());
        Assert.Equal("CN", Wait(NetworkManager.GetLocationCode("203.0.113.9")));
        Assert.Equal("JP", Wait(NetworkManager.GetLocationCode("192.0.2.200")));
        // ip-api's fail answer: the third child is the address asked.
        Assert.Equal("10.1.2.3", Wait(NetworkManager.GetLocationCode("10.1.2.3")));
    }

    [Fact]
    public void HintsComeInTheSystemLanguageElseEmpty()
    {
        GameObject tips = Scene.Make("tips");
        tips.AddComponent<readTipData>();
        // One frame lets readTipData load its data before getInfo is called.
        Engine.Run(0);
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("zh-TW");
            Assert.Equal("把砝码放上天平。", readTipData.getInfo(1, 1));
            CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
            Assert.Equal("ブロックを動かして出口を開けよう。", readTipData.getInfo(2, 1));
            // A hint with no Japanese entry gives an empty string, not another language.
            Assert.Equal("", readTipData.getInfo(1, 2));
            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            // For fr-FR the English text comes back.
            Assert.Equal("The left pan must weigh 140.", readTipData.getInfo(1, 2));
            Assert.Equal("", readTipData.getInfo(1, 3));
            Assert.Equal("", readTipData.getInfo(3, 1));
        }
        finally
        {
            // Restores the culture so later tests are not affected.
            CultureInfo.CurrentUICulture = culture;
            GameObject.Destroy(tips);
        }
    }
}
