// Stand-in for Xam.Plugin.DeviceInfo: GenerateAppId gives a new unique id on each call.
using System;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo.Abstractions
{
    public interface IDeviceInfo
    {
        string GenerateAppId();
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();

        private class DeviceInfoImplementation : IDeviceInfo
        {
            public string GenerateAppId() => Guid.NewGuid().ToString("N");
        }
    }
}
