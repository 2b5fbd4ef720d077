using System.Collections;

namespace Prinelix.MultiSegmentDisplay
{
	/// <summary>
	/// Represents the method that handles the <see cref="CharacterCollection.CharacterChanged"/> event.
	/// </summary>
	/// <param name="index">The index of the <see cref="Character"/> whose value has changed.</param>
	public delegate void CharacterChangedEventHandler(int index);

	/// <summary>
	/// A collection of <see cref="Character"/>'s which reports changes to their values.
	/// </summary>
	public class CharacterCollection : CollectionBase
	{
		/// <summary>
		/// Occurs when the value of a <see cref="Character"/> in the collection changes.
		/// </summary>
		public event CharacterChangedEventHandler CharacterChanged;

		/// <summary>
		/// Gets the <see cref="Character"/> at the specified index.
		/// </summary>
		/// <param name="index">The index of the <see cref="Character"/> within the collection.</param>
		public Character this[int index]
		{
			get
			{
				// An index outside the collection throws from CollectionBase. The cast holds
				// because OnInsertComplete's own cast keeps out anything else, and CollectionBase
				// removes an item again when that cast throws.
				return (Character) List[index];
			}
		}

		/// <summary>
		/// Adds a <see cref="Character"/> to the end of the collection.
		/// </summary>
		/// <param name="character">The <see cref="Character"/> to add.</param>
		/// <returns>The index at which the <see cref="Character"/> has been added.</returns>
		public int Add(Character character)
		{
			// OnInsertComplete then links the character, so setting its Value afterwards raises
			// CharacterChanged. A character reports only to the collection it was last added to.
			return List.Add(character);
		}

		/// <summary>
		/// Makes the collection report changes to the value of a <see cref="Character"/> once it has been added.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			((Character) value).m_Collection = this;
		}

		/// <summary>
		/// Stops the collection reporting changes to the value of a <see cref="Character"/> once it has been removed.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			((Character) value).m_Collection = null;
		}

		/// <summary>
		/// Raises the <see cref="CharacterChanged"/> event for a <see cref="Character"/> whose value has changed.
		/// </summary>
		/// <param name="character">The <see cref="Character"/> whose value has changed.</param>
		internal void OnCharacterChanged(Character character)
		{
			if (CharacterChanged != null)
			{
				// IndexOf gives the first position, so a character held twice always reports its
				// first index.
				CharacterChanged(List.IndexOf(character));
			}
		}
	}
}
