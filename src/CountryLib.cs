/*
 * Declares two enums listing country and language identifier kinds, plus an empty class.
 */
using System.Xml.Serialization;

public enum CountryISO
{
	Country_Name,
	Code_Alpha2
}

public enum LanguageISO
{
	English_Name,
	Native_Name,
	ISO_639_1,
	ISO_639_2T,
	ISO_639_2B,
	ISO_639_3,
	ISO_639_6
}

class IsoCodes
{
}
