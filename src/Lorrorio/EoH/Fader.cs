using UnityEngine;

namespace Lorrorio.EoH
{
	/// <summary>
	/// The screen fader PlayMinigame keeps a reference to.
	/// </summary>
	public class Fader : MonoBehaviour
	{
	}
}
