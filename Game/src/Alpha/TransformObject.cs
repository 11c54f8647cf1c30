/*
 * Base of every scene object the game drives from code: a MonoBehaviour that ActionObject builds
 * on.
 */
using UnityEngine;

namespace Alpha
{
	public class TransformObject : MonoBehaviour
	{
	}
}
