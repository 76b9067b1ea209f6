using UnityEngine;

namespace Lorrorio.EoH
{
	/// <summary>
	/// Marks a camera that an interactive zoom drives (StartInteractiveZoom hands it on).
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public class ManagedCamera : MonoBehaviour
	{
	}
}
