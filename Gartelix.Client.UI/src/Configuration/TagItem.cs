/*
 * Holds a tag string paired with an array of folder strings; the constructor stores both
 * references as given, with no copying or checks.
 */
namespace Gartelix.Client.UI.Configuration
{
	public class TagItem
	{
		public string Tag
		{
			get { return mTag; }
			set { mTag = value; }
		}
		public string[] Folders
		{
			get { return mFolders; }
			set { mFolders = value; }
		}
		private string mTag = string.Empty;
		private string[] mFolders = new string[] { };

		public TagItem(string tag, string[] folders)
		{
			mTag = tag;
			mFolders = folders;
		}
	}
}
