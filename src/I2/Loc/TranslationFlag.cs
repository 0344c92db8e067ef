/*
 * Byte-backed values 0x01 and 0x02 on separate bits; neither equals zero.
 */
namespace I2.Loc
{
	public enum TranslationFlag : byte
	{
		Normal = 0x01,
		AutoTranslated = 0x02
	}
}
