using FairyGUI;
using FairyGUI.Utils;

namespace dbUI.db
{
	public class dbBinder
	{
		/// <summary>
		/// This must run before any object from the db package is created. Otherwise CreateObject
		/// returns a plain GComponent and the typed casts in CreateInstance fail.
		/// </summary>
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension("ui://r9driiz0hurjdm", typeof(UI_LaunchPage_Comp));
			UIObjectFactory.SetPackageItemExtension("ui://r9driiz0i7mw9a", typeof(UI_about_Component));
			UIObjectFactory.SetPackageItemExtension("ui://r9driiz0i7mw9f", typeof(UI_empty_Component));
			// Where a class defines a URL constant, that constant is used, so the mapping and
			// CreateInstance stay on the same package item.
			UIObjectFactory.SetPackageItemExtension(UI_update_Component.URL, typeof(UI_update_Component));
			UIObjectFactory.SetPackageItemExtension("ui://r9driiz0i7mw9k", typeof(UI_more_Component));
			UIObjectFactory.SetPackageItemExtension("ui://r9driiz0iewdbf", typeof(UI_network_status_Component));
			UIObjectFactory.SetPackageItemExtension("ui://r9driiz0r7ok4k", typeof(UI_Mian_Component));
			UIObjectFactory.SetPackageItemExtension(UI_progress_Component.URL, typeof(UI_progress_Component));
			UIObjectFactory.SetPackageItemExtension("ui://r9driiz0t5p71p", typeof(UI_Scan_Component));
			UIObjectFactory.SetPackageItemExtension(UI_shensuo.URL, typeof(UI_shensuo));
			UIObjectFactory.SetPackageItemExtension("ui://r9driiz0t5p7l", typeof(UI_db_Comp));
			UIObjectFactory.SetPackageItemExtension("ui://r9driiz0j83ic9", typeof(UI_Help_Comp));
			UIObjectFactory.SetPackageItemExtension("ui://r9driiz0j83icj", typeof(UI_Help_Component));
			UIObjectFactory.SetPackageItemExtension("ui://r9driiz0j83id8", typeof(UI_Collection_Component));
			UIObjectFactory.SetPackageItemExtension("ui://r9driiz0p179de", typeof(UI_Pictures_Component));
			UIObjectFactory.SetPackageItemExtension("ui://r9driiz0oebse8", typeof(UI_Video_Component));
		}
	}
}
