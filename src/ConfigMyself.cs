/*
 * Reads init.xml beside the executable and applies its backColor and foreColor to a MainForm, and
 * its dataFolder to that form's strDataPath. If the file is missing, set opens ConfigMyselfForm in
 * first-run mode and then loads again. setConfig opens the same dialog for later edits, then
 * reapplies.
 */
namespace EasyDiary00
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Windows.Forms;
	using System.Drawing;

	public class ConfigMyself
	{
		private bool isClicked;
		private MainForm mainFrm;

		public ConfigMyself(MainForm frm, bool isClicked)
		{
			mainFrm = frm;
			this.isClicked = isClicked;
		}
		/// <summary>
		/// Holds the executable's folder with its trailing separator kept: "C:\Apps\Diary.exe"
		/// minus "Diary.exe" gives "C:\Apps\". The static name it uses is initialized before any
		/// instance field.
		/// </summary>
		public string strApplicationFolder = Application.ExecutablePath.Replace(strApplicationName, "");
		public static string strApplicationName = Path.GetFileName(Application.ExecutablePath);

		public void set()
		{
			XmlDocument oDoc = new XmlDocument();
			try
			{
				oDoc.Load(strApplicationFolder + "init.xml");

				mainFrm.BackColor = System.Drawing.ColorTranslator.FromHtml(oDoc.SelectSingleNode("/ROOT/backColor").InnerText);
				mainFrm.ForeColor = System.Drawing.ColorTranslator.FromHtml(oDoc.SelectSingleNode("/ROOT/foreColor").InnerText);

				mainFrm.strDataPath = oDoc.SelectSingleNode("/ROOT/dataFolder").InnerText;

			}
			catch(System.IO.FileNotFoundException ex)
			{
				MessageBox.Show("初めてのご利用ですね。初期設定をします。");
				ConfigMyselfForm frm = new ConfigMyselfForm(true, this);
				frm.ShowDialog();
				this.set();
			}
			catch(Exception ex)
			{
				MessageBox.Show("プログラムの初期化処理が失敗しました。");
			}
		}
		
		public void setConfig()
		{
			ConfigMyselfForm frm = new ConfigMyselfForm(false, this);
			frm.ShowDialog();
			frm.Dispose();
			this.set();
		}
		public string getConfigFilePath()
		{
			return strApplicationFolder + "init.xml";
		}
		/// <summary>
		/// A missing init.xml throws to the caller, while a missing dataFolder node yields null.
		/// </summary>
		public string getDataFolderPath()
		{
			XmlDocument oDoc = new XmlDocument();
			oDoc.Load(strApplicationFolder + "init.xml");
			try
			{
			return  oDoc.SelectSingleNode("/ROOT/dataFolder").InnerText;
			}
			catch
			{
				return null;
			}
		}
	}
}
