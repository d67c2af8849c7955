/*
 * Checks that BatteryInfo reads its level, scale and status from environment variables and turns
 * the level into a percent of the scale. Also checks that DordarelCryptoKey.Setup accepts only
 * tags found in VideoTagTable.
 */
using System;
using Xunit;

public class DeviceTests
{
    private static BatteryInfo Battery(string level, string scale, string status)
    {
        // Environment variables are process-wide, so each BatteryInfo sees the values from the
        // latest call. Passing null removes a variable, which is how the defaults test makes the
        // extras absent.
        Environment.SetEnvironmentVariable("BATTERY_LEVEL", level);
        Environment.SetEnvironmentVariable("BATTERY_SCALE", scale);
        Environment.SetEnvironmentVariable("BATTERY_STATUS", status);
        return new BatteryInfo();
    }

    [Fact]
    public void BatteryLevelIsAPercentOfTheScale()
    {
        // 45 out of a scale of 50 is 45 * 100 / 50 = 90 percent, and status 2 maps to CHARGING.
        BatteryInfo battery = Battery("45", "50", "2");
        Assert.Equal(90, battery.level());
        Assert.Equal(BatteryInfo.Status.CHARGING, battery.status());
    }

    [Fact]
    public void AbsentBatteryExtrasGiveTheDefaults()
    {
        BatteryInfo battery = Battery(null, null, null);
        Assert.Equal(0, battery.level());
        Assert.Equal(BatteryInfo.Status.UNKNOWN, battery.status());
    }

    [Fact]
    public void SetupFindsAKnownTagOnly()
    {
        DordarelCryptoKey key = new DordarelCryptoKey();
        Assert.True(key.Setup("eventmv01"));
        Assert.Equal("eventmv01", key.VideoTag);
        Assert.Equal(DordarelCryptoKey.VideoTagTable["eventmv01"], key.d);
        // A rejected tag returns false and leaves the state from the earlier successful Setup as
        // it was.
        Assert.False(key.Setup("eventmv200_l"));
        Assert.Equal("eventmv01", key.VideoTag);
        Assert.Equal(DordarelCryptoKey.VideoTagTable["eventmv01"], key.d);
    }
}
