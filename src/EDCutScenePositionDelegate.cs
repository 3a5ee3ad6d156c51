/*
 * A delegate giving a cutscene a position for a sequence index.
 */
using UnityEngine;

public delegate Vector3 EDCutScenePositionDelegate(EDCutSceneBase cs, int sequence);
