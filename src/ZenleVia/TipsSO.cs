/*
 * Stores authored tips and returns one at random; an empty array makes GetRandomTip throw.
 */
using UnityEngine;

namespace ZenleVia
{
	[CreateAssetMenu(menuName = "Misc/Game Tips", fileName = "new Game Tips")]
	public class TipsSO : ScriptableObject
	{
		[SerializeField][TextArea(2, 5)] private string[] gameTips;

		public string GetRandomTip()
		{
			return gameTips[Random.Range(0, gameTips.Length)];
		}
	}
}
