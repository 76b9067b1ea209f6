/*
 * Holds the result of one sprite slice: the object that was cut, where the cut entered and left
 * it, and the pieces it produced.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class SpriteSlicer2DSliceInfo
	{
		public GameObject SlicedObject { get; set; }
		public Vector2 SliceEnterWorldPosition { get; set; }
		public Vector2 SliceExitWorldPosition { get; set; }

		private List<GameObject> m_ChildObjects = new List<GameObject>();
		public List<GameObject> ChildObjects {
			get {
				return m_ChildObjects;
			}
			set {
				m_ChildObjects = value;
			}
		}
	}
