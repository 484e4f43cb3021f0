// Stand-in for RestKit.Serialization: nothing of it is used; one placeholder type so that using
// RestKit.Serialization; compiles.
namespace RestKit.Serialization
{
	public static class Placeholder { }
}
