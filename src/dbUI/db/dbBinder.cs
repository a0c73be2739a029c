/*
 * Registers each generated db class as the extension for its FairyGUI package item. Once
 * registered, UIPackage.CreateObject builds that class instead of a plain component, so its
 * ConstructFromXML override runs and the casts in CreateInstance succeed. This has to run before
 * any of these components is created, including ones nested inside other components.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace dbUI.db
{
	public class dbBinder
	{
		/// <summary>
		/// Each line maps one URL constant to one type. A component type left out here would come
		/// back as a plain component.
		/// </summary>
		public static void BindAll()
		{
			// Each class's URL constant is used, so the mapping and CreateInstance stay on the same
			// package item.
			UIObjectFactory.SetPackageItemExtension(UI_LaunchPage_Comp.URL, typeof(UI_LaunchPage_Comp));
			UIObjectFactory.SetPackageItemExtension(UI_about_Component.URL, typeof(UI_about_Component));
			UIObjectFactory.SetPackageItemExtension(UI_empty_Component.URL, typeof(UI_empty_Component));
			UIObjectFactory.SetPackageItemExtension(UI_update_Component.URL, typeof(UI_update_Component));
			UIObjectFactory.SetPackageItemExtension(UI_more_Component.URL, typeof(UI_more_Component));
			UIObjectFactory.SetPackageItemExtension(UI_network_status_Component.URL, typeof(UI_network_status_Component));
			UIObjectFactory.SetPackageItemExtension(UI_Mian_Component.URL, typeof(UI_Mian_Component));
			UIObjectFactory.SetPackageItemExtension(UI_progress_Component.URL, typeof(UI_progress_Component));
			UIObjectFactory.SetPackageItemExtension(UI_Scan_Component.URL, typeof(UI_Scan_Component));
			UIObjectFactory.SetPackageItemExtension(UI_shensuo.URL, typeof(UI_shensuo));
			UIObjectFactory.SetPackageItemExtension(UI_db_Comp.URL, typeof(UI_db_Comp));
			UIObjectFactory.SetPackageItemExtension(UI_Help_Comp.URL, typeof(UI_Help_Comp));
			UIObjectFactory.SetPackageItemExtension(UI_Help_Component.URL, typeof(UI_Help_Component));
			UIObjectFactory.SetPackageItemExtension(UI_Collection_Component.URL, typeof(UI_Collection_Component));
			UIObjectFactory.SetPackageItemExtension(UI_Pictures_Component.URL, typeof(UI_Pictures_Component));
			UIObjectFactory.SetPackageItemExtension(UI_Video_Component.URL, typeof(UI_Video_Component));
		}
	}
}
