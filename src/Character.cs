using System;

namespace Prinelix.MultiSegmentDisplay
{
	/// <summary>
	/// A single character of a <see cref="MultiSegmentDisplay"/>: its value and the pattern of segments that shows it.
	/// </summary>
	public class Character
	{
		/// <summary>
		/// The 7 x 9 segment glyphs of the printable characters, space to '~': nine rows from top to bottom,
		/// two hexadecimal digits each, whose bits 6 to 0 are the segments from left to right.
		/// </summary>
		private static readonly string[] Glyphs = new string[]
		{
			"000000000000000000", // space
			"080808080800080000", // !
			"141414000000000000", // "
			"14143E143E14140000", // #
			"081E281C0A3C080000", // $
			"303204081026060000", // %
			"182428102A241A0000", // &
			"080810000000000000", // '
			"040810101008040000", // (
			"100804040408100000", // )
			"00082A1C2A08000000", // *
			"0008083E0808000000", // +
			"000000000018180810", // ,
			"0000003E0000000000", // -
			"000000000018180000", // .
			"000204081020000000", // /
			"1C22262A32221C0000", // 0
			"0818080808081C0000", // 1
			"1C22020408103E0000", // 2
			"3E04080402221C0000", // 3
			"040C14243E04040000", // 4
			"3E203C0202221C0000", // 5
			"0C10203C22221C0000", // 6
			"3E0204081010100000", // 7
			"1C22221C22221C0000", // 8
			"1C22221E0204180000", // 9
			"001818001818000000", // :
			"001818001818081000", // ;
			"040810201008040000", // <
			"00003E003E00000000", // =
			"100804020408100000", // >
			"1C2202040800080000", // ?
			"1C22021A2A2A1C0000", // @
			"1C2222223E22220000", // A
			"3C22223C22223C0000", // B
			"1C22202020221C0000", // C
			"382422222224380000", // D
			"3E20203C20203E0000", // E
			"3E20203C2020200000", // F
			"1C22202E22221E0000", // G
			"2222223E2222220000", // H
			"1C08080808081C0000", // I
			"0E0404040424180000", // J
			"222428302824220000", // K
			"2020202020203E0000", // L
			"22362A2A2222220000", // M
			"2222322A2622220000", // N
			"1C22222222221C0000", // O
			"3C22223C2020200000", // P
			"1C2222222A241A0000", // Q
			"3C22223C2824220000", // R
			"1E20201C02023C0000", // S
			"3E0808080808080000", // T
			"2222222222221C0000", // U
			"222222222214080000", // V
			"2222222A2A2A140000", // W
			"222214081422220000", // X
			"222222140808080000", // Y
			"3E02040810203E0000", // Z
			"1C10101010101C0000", // [
			"002010080402000000", // \
			"1C04040404041C0000", // ]
			"081422000000000000", // ^
			"000000000000003E00", // _
			"100804000000000000", // `
			"00001C021E221E0000", // a
			"20202C3222223C0000", // b
			"00001C2020221C0000", // c
			"02021A2622221E0000", // d
			"00001C223E201C0000", // e
			"0C1210381010100000", // f
			"00001E2222221E021C", // g
			"20202C322222220000", // h
			"0800180808081C0000", // i
			"04000C040404042418", // j
			"202024283028240000", // k
			"1808080808081C0000", // l
			"0000342A2A22220000", // m
			"00002C322222220000", // n
			"00001C2222221C0000", // o
			"00003C2222223C2020", // p
			"00001E2222221E0202", // q
			"00002C322020200000", // r
			"00001C201C023C0000", // s
			"1010381010120C0000", // t
			"0000222222261A0000", // u
			"000022222214080000", // v
			"000022222A2A140000", // w
			"000022140814220000", // x
			"000022221414081020", // y
			"00003E0408103E0000", // z
			"040808100808040000", // {
			"080808080808080000", // |
			"100808040808100000", // }
			"0000102A0400000000", // ~
		};

		/// <summary>
		/// Keeps the character as given, even one outside space to '~'; only Pattern falls back to
		/// blank for it.
		/// </summary>
		private char m_Value;
		/// <summary>
		/// All zero until Value is first set, so a new Character shows blank while its Value is
		/// '\0'.
		/// </summary>
		private int[,] m_Pattern = new int[9, 7];
		/// <summary>
		/// Set and cleared by CharacterCollection as the character is added and removed; while it
		/// is null, changes go unreported.
		/// </summary>
		internal CharacterCollection m_Collection = null;

		/// <summary>
		/// Gets or sets the value of the character, setting its <see cref="Pattern"/> to the matching glyph.
		/// </summary>
		/// <value>The character to display; any character other than space to '~' is displayed blank.</value>
		public char Value
		{
			get
			{
				return m_Value;
			}
			set
			{
				m_Value = value;
				// A fresh array on every set. An array read from Pattern before a change keeps the
				// old glyph, and a value outside the range leaves every segment unlit.
				m_Pattern = new int[9, 7];
				if (value >= ' ' && value <= '~')
				{
					// The table starts at space, so 'A' (65) reads entry 65 - 32 = 33.
					string Glyph = Glyphs[value - ' '];
					for (int Row = 0; Row < 9; Row++)
					{
						// Row r is held in characters 2r and 2r+1, so row 8 reads characters 16
						// and 17.
						int Mask = Convert.ToInt32(Glyph.Substring(Row * 2, 2), 16);
						for (int Column = 0; Column < 7; Column++)
						{
							// Column 0 takes bit 6 and column 6 takes bit 0, so a mask of 0x41
							// lights columns 0 and 6 only.
							m_Pattern[Row, Column] = (Mask >> (6 - Column)) & 1;
						}
					}
				}
				// Reported on every set, even when the new value equals the old one.
				if (m_Collection != null)
				{
					m_Collection.OnCharacterChanged(this);
				}
			}
		}

		/// <summary>
		/// Gets the pattern of segments showing the character.
		/// </summary>
		/// <value>Nine rows from top to bottom of seven segments from left to right; 1 for a lit segment, 0 for an unlit one.</value>
		public int[,] Pattern
		{
			get
			{
				return m_Pattern;
			}
		}
	}
}
