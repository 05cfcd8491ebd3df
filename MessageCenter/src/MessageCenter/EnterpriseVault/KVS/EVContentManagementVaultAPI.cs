/*
 * Fetches the archived content behind a Redemption mail item into a file. It reads the item's
 * archive and saveset identifiers from named properties, trying a second name for each when the
 * first gives null or empty. It then passes both identifiers to the Enterprise Vault content
 * management COM API, with the file path as the target. The property names and the log category
 * come from StringTable, which decodes each one the first time it is asked for.
 */
using Redemption;
using System;
using System.IO;
using MessageCenter.Utils;
using KVS.EnterpriseVault.Interop;
using StringTables;


namespace MessageCenter.EnterpriseVault.KVS
{
	public class EVContentManagementVaultAPI : IVault
	{
		const string vaultPointerArchiveIDPropertySchema = "http://schemas.microsoft.com/mapi/string/{D0F41A15-9E91-D111-84E6-0000F877D428}/Archive ID";
		const string vaultPointerSavesetIDPropertySchema = "http://schemas.microsoft.com/mapi/string/{D0F41A15-9E91-D111-84E6-0000F877D428}/Saveset ID";

		private static string tempfile = Path.Combine(Folders.GetTemp(), Path.GetRandomFileName());

		public void DownloadMessage(RDOMail _mail, string tempfile)
		{
			using (new Log(StringTable.LogCategory()))
			{
				// Any earlier file at the path is removed before the API is given that path.
				if (File.Exists(tempfile))
					File.Delete(tempfile);
				var l_proplist = _mail.GetPropList(0, true);

				for (int i = 1; i < l_proplist.Count; i++)
				{
					var l_mname = _mail.GetNamesFromIDs(_mail, l_proplist[i]);
					object l_id = l_mname.ID;

					if (Equals(l_id.GetType().GetMethod(StringTable.BindingMemberName(), Type.EmptyTypes).Invoke(l_id, null), typeof(string)))
						if (_mail[l_proplist[i]].GetType() == typeof(string)) { }
				}

				// A null or empty result sends the lookup to the fallback name, and the saveset ID
				// below uses the same order.
				var v_PointerArchiveID = (string)_mail[StringTable.ArchiveIdPropertyName()];
				if (string.IsNullOrEmpty(v_PointerArchiveID))
					v_PointerArchiveID = (string)_mail[StringTable.ArchiveIdFallbackName()];

				var v_PointerSaveSetID = (string)_mail[StringTable.SavesetIdPropertyName()];
				if (string.IsNullOrEmpty(v_PointerSaveSetID))
					v_PointerSaveSetID = (string)_mail[StringTable.SavesetIdFallbackName()];

				var l_evAPI = (IContentManagementAPI2)new ContentManagementAPIClass();

				var l_evAPI_item = l_evAPI.Item;

				l_evAPI_item.ArchiveId = v_PointerArchiveID;
				l_evAPI_item.Id = v_PointerSaveSetID;

				// The target path is assigned before Get is called, so the content is retrieved
				// into the file removed above.
				l_evAPI_item.Content.Data = tempfile;

				l_evAPI_item.Get(2);
			}
		}
	}
}
