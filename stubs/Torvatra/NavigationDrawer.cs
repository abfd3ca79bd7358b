// Stand-in for the TORVATRA SDK's navigation drawer (the platform's slide-in left menu); menuList is the
// menu panel, which sits one full width to the left while closed.
using UnityEngine;

namespace TORVATRA.Unity
{
	public class NavigationDrawer : MonoBehaviour
	{
		public static NavigationDrawer instance;
		public RectTransform menuList;

		void Awake() { instance = this; }
	}
}
