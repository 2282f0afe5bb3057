/*
 * Builds a reduced JPEG copy of an image the user picks. Clicking the button opens a file dialog,
 * and on OK the chosen path goes to SaveImage at quality 100. SaveImage loads the file, scales it
 * to a tenth of its width and height, and writes it as JPEG beside the source file.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;

namespace EasyDiary00
{
	/// <summary>
	/// Form for adding an image
	/// </summary>
	public class AddImageForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.OpenFileDialog     openFileDialog1;
		private System.Windows.Forms.Button btnSelectImage;
		/// <summary>
		/// Holds the path of the last file chosen with OK; it stays null until then.
		/// </summary>
		private string fileName = null;

		/// <summary>
		/// made with form designer necessity.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AddImageForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// it uses all resources done
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null){
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support; do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.btnSelectImage = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(8, 64);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(224, 184);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// btnSelectImage
			// 
			this.btnSelectImage.Location = new System.Drawing.Point(16, 24);
			this.btnSelectImage.Name = "btnSelectImage";
			this.btnSelectImage.TabIndex = 1;
			this.btnSelectImage.Text = "選択";
			this.btnSelectImage.Click += new System.EventHandler(this.btnSelectImage_Click);
			// 
			// AddImageForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.btnSelectImage);
			this.Controls.Add(this.pictureBox1);
			this.Name = "AddImageForm";
			this.Text = "画像の追加";
			this.Load += new System.EventHandler(this.AddImageForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnSelectImage_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog1 = new OpenFileDialog();
			openFileDialog1.InitialDirectory = @"c:\" ;
			openFileDialog1.Filter = "JPEG files (*.jpg)|*.jpg|GIF files (*.gif)|*.gif|Bitmap files (*.bmp)|*.bmp|All files (*.*)|*.*"  ;
			// FilterIndex is 1-based, so 1 selects the JPEG entry of the Filter pairs
			// (description|pattern).
			openFileDialog1.FilterIndex = 1 ;
			openFileDialog1.RestoreDirectory = true ;

			// Cancel skips both storing the path and saving, so fileName keeps its previous value.
			if(openFileDialog1.ShowDialog() == DialogResult.OK){
				fileName = openFileDialog1.FileName;
				SaveImage(fileName,100);
			}
		}


		private void AddImageForm_Load(object sender, System.EventArgs e)
		{
		}

		// save image
		public static void SaveImage(string fileName, int quality)
		{
			Bitmap bmp = new Bitmap(fileName);

			// set parameter
			EncoderParameters encParams = new EncoderParameters(1);
			// Quality is passed as a long; the click handler always asks for 100.
			EncoderParameter encParam = new EncoderParameter(Encoder.Quality, (long)quality);
			encParams.Param[0] = encParam;

			ImageCodecInfo info = GetEncoderInfo("image/jpeg");

			// extension calculation
			string fileext = info.FilenameExtension.Split(';')[0];
			// Takes the first pattern of the encoder's extension list and keeps only its
			// lower-cased extension, so picking "photo.bmp" gives "photo.jpg" and, after the "_bk"
			// suffix, the file "photo.jpg_bk".
			fileext = Path.GetExtension(fileext).ToLower();

			// change of extension
			string fileSave = Path.ChangeExtension(fileName, fileext);

			// a size 1/10 of it is done
			Bitmap loBmp = new Bitmap(bmp, (int)(bmp.Width * 0.1), (int)(bmp.Height * 0.1));

			// save
			loBmp.Save(fileSave + "_bk", info, encParams);
			// Both bitmaps are disposed once the save returns; the source stays open until bmp is
			// disposed.
			loBmp.Dispose();
			bmp.Dispose();
		}

		// get encoder info
		private static ImageCodecInfo GetEncoderInfo(string mineType)
		{
			ImageCodecInfo[] info = ImageCodecInfo.GetImageEncoders();

			foreach(ImageCodecInfo ici in info)
			{
				// Exact string match on the MIME type; the first matching encoder wins, and null
				// means none was found.
				if(ici.MimeType == mineType)
				{
					return ici;
				}
			}
			return null;
		}


	}
}
