/*
 * Table cell carrying what an avatar needs: a country code, a head name, an optional Guid and a
 * visibility flag that defaults to shown.
 */
namespace GALBERIX.Core
{
	using System;

	public class AvatarCell : TableCell
	{
		public string CountryCode { get; set; }
		public string HeadName { get; set; }
		public bool AvatarVisible { get; set; }
		public Guid Id { get; set; }
		
		public AvatarCell(string countryCode, string headName, Guid id = default, bool avatarVisible = true)
		{
			CountryCode = countryCode;
			HeadName = headName;
			Id = id;
			AvatarVisible = avatarVisible;
		}
	}
}
