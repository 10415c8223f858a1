// Headless stand-in for Android.OS.Bundle (Mono.Android): saved state is never restored here, so
// it carries nothing.
namespace Android.OS
{
    public class Bundle
    {
    }
}
