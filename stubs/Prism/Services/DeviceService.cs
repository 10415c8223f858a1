// Stand-in for Prism.Services.IDeviceService (Prism.Forms 7.0): hands on to Xamarin.Forms' Device.
using System;
using Xamarin.Forms;

namespace Prism.Services
{
    public interface IDeviceService
    {
        void BeginInvokeOnMainThread(Action action);
    }

    public class DeviceService : IDeviceService
    {
        public void BeginInvokeOnMainThread(Action action) => Device.BeginInvokeOnMainThread(action);
    }
}
