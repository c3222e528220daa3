// Stand-in for the HOTween tween library, which DownPassengers imports and never calls: the
// namespace, so that the import resolves.
namespace Holoville.HOTween {
	public static class HOTween {
	}
}
