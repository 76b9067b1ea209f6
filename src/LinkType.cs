/*
 * Link sizes: BigLink is zero and SmallLink is one.
 */
using UnityEngine;

public enum LinkType
{
		BigLink = 0,
		SmallLink = 1
}
