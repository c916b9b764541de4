/*
 * Holds two inspector-set sizes: one for without a note and one for with a note.
 */
using UnityEngine;
public class AllPlayNoteImageResizer : MonoBehaviour {
  
  [SerializeField] private Vector2 _withoutNoteSize;
  [SerializeField] private Vector2 _withNoteSize;

}
