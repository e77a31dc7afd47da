/*
 * Component with no members; attaching it adds no behaviour.
 */
using UnityEngine;

namespace EduUtils.Common {
	public class ScreenShotHelper : MonoBehaviour {
    }
}
