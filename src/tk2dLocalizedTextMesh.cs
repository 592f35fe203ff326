/*
 * Subclass of tk2dTextMesh that adds no members and inherits all its behavior.
 */
using UnityEngine;

public class tk2dLocalizedTextMesh : tk2dTextMesh
{
}
