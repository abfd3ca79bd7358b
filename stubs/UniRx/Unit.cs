// Stand-in for UniRx (reactive extensions for Unity): Unit, the value an event stream
// carries when it has nothing to say.
namespace UniRx
{
	public struct Unit
	{
		public static readonly Unit Default = new Unit();
	}
}
