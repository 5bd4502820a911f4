/*
 * Empty component; AdsManager holds a serialized reference to one.
 */
using UnityEngine;

namespace Boosters
{
	public class ReloadBoosters : MonoBehaviour 
	{
	}
}
