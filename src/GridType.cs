/*
 * Grid variants: Starting is zero, then Solution1 to Solution5 are numbered one to five.
 */
using UnityEngine;

public enum GridType 
{ 
	Starting = 0,
	Solution1,
	Solution2,
	Solution3,
	Solution4,
	Solution5
}
