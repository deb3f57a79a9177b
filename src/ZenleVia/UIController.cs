/*
 * A MonoBehaviour whose Update is empty, so it does nothing per frame.
 */
using UnityEngine;

namespace ZenleVia
{
	public class UIController : MonoBehaviour
	{
		private void Update()
		{
		}
	}
}
