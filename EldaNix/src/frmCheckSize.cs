/*
 * Shows a fixed dialog comparing used and available memory in three areas (flash, E2PROM, RAM) for
 * two targets: the device named by sDevice and a second block headed "MMIGRS DISPLAY". The
 * constructor builds the controls, then fills each of the six rows with the actual figure, the
 * available figure and their difference. Any negative difference turns that cell red and shows the
 * row's warning icon. A single negative row is enough to replace the success message with the
 * attention and advice texts. The OK button only closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EldaNix
{
	public class frmCheckSize : Form
	{
		private Button buttonOK;

		private Label lblActualFlash;

		private Label lblAvailableFlash;

		private Label lblDifferenceFlash;

		private Label label4;

		private Label label5;

		private Label label6;

		private Label label7;

		private Label label8;

		private Label label9;

		private PictureBox pictureFlash;

		private PictureBox pictureE2prom;

		private PictureBox pictureRam;

		private Label lblActualE2prom;

		private Label lblAvailableE2prom;

		private Label lblDifferenceE2prom;

		private Label lblActualRam;

		private Label lblAvailableRam;

		private Label lblDifferenceRam;

		private Label label16;

		private Label labelInfo;

		private Label labelAttention;

		private Label lblModel;

		private Label label1;

		private Label label2;

		private Label label3;

		private Label label10;

		private Label label11;

		private Label label12;

		private Label label13;

		private Label label14;

		private Label lblActualFlashMMI;

		private Label lblAvailableFlashMMI;

		private Label lblDifferenceFlashMMI;

		private Label lblActualE2promMMI;

		private Label lblAvailableE2promMMI;

		private Label lblDifferenceE2promMMI;

		private Label lblActualRamMMI;

		private Label lblAvailableRamMMI;

		private Label lblDifferenceRamMMI;

		private PictureBox pictureFlashMMI;

		private PictureBox pictureE2promMMI;

		private PictureBox pictureRamMMI;

		private Label labelCompileOk;

		private IContainer components = null;

		/// <summary>
		/// Takes six actual/available pairs, three for the device and three for the display block;
		/// each difference is available minus actual, so a positive value is spare room.
		/// </summary>
		public frmCheckSize(string sDevice, int actualFlash, int actualE2prom, int actualRam, int availableFlash, int availableE2prom, int availableRam, int actualFlashMMI, int actualE2promMMI, int actualRamMMI, int availableFlashMMI, int availableE2promMMI, int availableRamMMI)
		{
			bool overflow = false;
			// Must run first: every label and picture field is null until InitializeComponent
			// creates it.
			InitializeComponent();
			// Example: available 32768 and actual 30000 give 2768, which stays black; actual 33000
			// gives -232, which is flagged.
			int diffFlash = availableFlash - actualFlash;
			int diffE2prom = availableE2prom - actualE2prom;
			int diffRam = availableRam - actualRam;
			int diffFlashMMI = availableFlashMMI - actualFlashMMI;
			int diffE2promMMI = availableE2promMMI - actualE2promMMI;
			int diffRamMMI = availableRamMMI - actualRamMMI;
			lblModel.Text = sDevice;
			lblActualFlash.Text = actualFlash.ToString();
			lblAvailableFlash.Text = availableFlash.ToString();
			lblDifferenceFlash.Text = diffFlash.ToString();
			lblActualE2prom.Text = actualE2prom.ToString();
			lblAvailableE2prom.Text = availableE2prom.ToString();
			lblDifferenceE2prom.Text = diffE2prom.ToString();
			lblActualRam.Text = actualRam.ToString();
			lblAvailableRam.Text = availableRam.ToString();
			lblDifferenceRam.Text = diffRam.ToString();
			lblActualFlashMMI.Text = actualFlashMMI.ToString();
			lblAvailableFlashMMI.Text = availableFlashMMI.ToString();
			lblDifferenceFlashMMI.Text = diffFlashMMI.ToString();
			lblActualE2promMMI.Text = actualE2promMMI.ToString();
			lblAvailableE2promMMI.Text = availableE2promMMI.ToString();
			lblDifferenceE2promMMI.Text = diffE2promMMI.ToString();
			lblActualRamMMI.Text = actualRamMMI.ToString();
			lblAvailableRamMMI.Text = availableRamMMI.ToString();
			lblDifferenceRamMMI.Text = diffRamMMI.ToString();
			// Each branch sets both colour and icon visibility explicitly, since the designer
			// leaves every icon visible. A difference of exactly zero counts as fitting; only a
			// strictly negative value sets overflow.
			if (diffFlash < 0)
			{
				lblDifferenceFlash.ForeColor = Color.Red;
				pictureFlash.Visible = true;
				overflow = true;
			}
			else
			{
				lblDifferenceFlash.ForeColor = Color.Black;
				pictureFlash.Visible = false;
			}
			if (diffE2prom < 0)
			{
				lblDifferenceE2prom.ForeColor = Color.Red;
				pictureE2prom.Visible = true;
				overflow = true;
			}
			else
			{
				lblDifferenceE2prom.ForeColor = Color.Black;
				pictureE2prom.Visible = false;
			}
			if (diffRam < 0)
			{
				lblDifferenceRam.ForeColor = Color.Red;
				pictureRam.Visible = true;
				overflow = true;
			}
			else
			{
				lblDifferenceRam.ForeColor = Color.Black;
				pictureRam.Visible = false;
			}
			if (diffFlashMMI < 0)
			{
				lblDifferenceFlashMMI.ForeColor = Color.Red;
				pictureFlashMMI.Visible = true;
				overflow = true;
			}
			else
			{
				lblDifferenceFlashMMI.ForeColor = Color.Black;
				pictureFlashMMI.Visible = false;
			}
			if (diffE2promMMI < 0)
			{
				lblDifferenceE2promMMI.ForeColor = Color.Red;
				pictureE2promMMI.Visible = true;
				overflow = true;
			}
			else
			{
				lblDifferenceE2promMMI.ForeColor = Color.Black;
				pictureE2promMMI.Visible = false;
			}
			if (diffRamMMI < 0)
			{
				lblDifferenceRamMMI.ForeColor = Color.Red;
				pictureRamMMI.Visible = true;
				overflow = true;
			}
			else
			{
				lblDifferenceRamMMI.ForeColor = Color.Black;
				pictureRamMMI.Visible = false;
			}
			// overflow is true if any of the six checks failed. The attention and success labels
			// overlap on screen, so exactly one of them is made visible.
			if (overflow)
			{
				labelAttention.Visible = true;
				labelInfo.Visible = true;
				labelCompileOk.Visible = false;
			}
			else
			{
				labelAttention.Visible = false;
				labelInfo.Visible = false;
				labelCompileOk.Visible = true;
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// The null check lets Dispose run when no component container was ever created.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: the six warning icons load from the form's resources by their
		/// "&lt;name&gt;.Image" keys. All controls start visible; the constructor then decides
		/// which icons and messages remain shown. SuspendLayout and ResumeLayout batch the layout
		/// work while controls are added.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(frmCheckSize));
			buttonOK = new System.Windows.Forms.Button();
			lblActualFlash = new System.Windows.Forms.Label();
			lblAvailableFlash = new System.Windows.Forms.Label();
			lblDifferenceFlash = new System.Windows.Forms.Label();
			label4 = new System.Windows.Forms.Label();
			label5 = new System.Windows.Forms.Label();
			label6 = new System.Windows.Forms.Label();
			label7 = new System.Windows.Forms.Label();
			label8 = new System.Windows.Forms.Label();
			label9 = new System.Windows.Forms.Label();
			pictureFlash = new System.Windows.Forms.PictureBox();
			pictureE2prom = new System.Windows.Forms.PictureBox();
			pictureRam = new System.Windows.Forms.PictureBox();
			lblActualE2prom = new System.Windows.Forms.Label();
			lblAvailableE2prom = new System.Windows.Forms.Label();
			lblDifferenceE2prom = new System.Windows.Forms.Label();
			lblActualRam = new System.Windows.Forms.Label();
			lblAvailableRam = new System.Windows.Forms.Label();
			lblDifferenceRam = new System.Windows.Forms.Label();
			label16 = new System.Windows.Forms.Label();
			labelInfo = new System.Windows.Forms.Label();
			labelAttention = new System.Windows.Forms.Label();
			lblModel = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label3 = new System.Windows.Forms.Label();
			label10 = new System.Windows.Forms.Label();
			label11 = new System.Windows.Forms.Label();
			label12 = new System.Windows.Forms.Label();
			label13 = new System.Windows.Forms.Label();
			label14 = new System.Windows.Forms.Label();
			lblActualFlashMMI = new System.Windows.Forms.Label();
			lblAvailableFlashMMI = new System.Windows.Forms.Label();
			lblDifferenceFlashMMI = new System.Windows.Forms.Label();
			lblActualE2promMMI = new System.Windows.Forms.Label();
			lblAvailableE2promMMI = new System.Windows.Forms.Label();
			lblDifferenceE2promMMI = new System.Windows.Forms.Label();
			lblActualRamMMI = new System.Windows.Forms.Label();
			lblAvailableRamMMI = new System.Windows.Forms.Label();
			lblDifferenceRamMMI = new System.Windows.Forms.Label();
			pictureFlashMMI = new System.Windows.Forms.PictureBox();
			pictureE2promMMI = new System.Windows.Forms.PictureBox();
			pictureRamMMI = new System.Windows.Forms.PictureBox();
			labelCompileOk = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)pictureFlash).BeginInit();
			((System.ComponentModel.ISupportInitialize)pictureE2prom).BeginInit();
			((System.ComponentModel.ISupportInitialize)pictureRam).BeginInit();
			((System.ComponentModel.ISupportInitialize)pictureFlashMMI).BeginInit();
			((System.ComponentModel.ISupportInitialize)pictureE2promMMI).BeginInit();
			((System.ComponentModel.ISupportInitialize)pictureRamMMI).BeginInit();
			SuspendLayout();
			buttonOK.Location = new System.Drawing.Point(198, 421);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new System.Drawing.Size(75, 23);
			buttonOK.TabIndex = 0;
			buttonOK.Text = "OK";
			buttonOK.UseVisualStyleBackColor = true;
			buttonOK.Click += new System.EventHandler(buttonOK_Click);
			lblActualFlash.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblActualFlash.Font = new System.Drawing.Font("Verdana", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			lblActualFlash.Location = new System.Drawing.Point(95, 60);
			lblActualFlash.Name = "lblActualFlash";
			lblActualFlash.Size = new System.Drawing.Size(101, 23);
			lblActualFlash.TabIndex = 1;
			lblActualFlash.Text = "0";
			lblActualFlash.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			lblAvailableFlash.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblAvailableFlash.Font = new System.Drawing.Font("Verdana", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			lblAvailableFlash.Location = new System.Drawing.Point(198, 60);
			lblAvailableFlash.Name = "lblAvailableFlash";
			lblAvailableFlash.Size = new System.Drawing.Size(101, 23);
			lblAvailableFlash.TabIndex = 2;
			lblAvailableFlash.Text = "0";
			lblAvailableFlash.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			lblDifferenceFlash.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblDifferenceFlash.Font = new System.Drawing.Font("Verdana", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			lblDifferenceFlash.Location = new System.Drawing.Point(301, 60);
			lblDifferenceFlash.Name = "lblDifferenceFlash";
			lblDifferenceFlash.Size = new System.Drawing.Size(101, 23);
			lblDifferenceFlash.TabIndex = 3;
			lblDifferenceFlash.Text = "0";
			lblDifferenceFlash.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			label4.AutoSize = true;
			label4.Font = new System.Drawing.Font("Verdana", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			label4.Location = new System.Drawing.Point(8, 65);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(46, 14);
			label4.TabIndex = 4;
			label4.Text = "FLASH";
			label5.AutoSize = true;
			label5.Font = new System.Drawing.Font("Verdana", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			label5.Location = new System.Drawing.Point(8, 90);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(59, 14);
			label5.TabIndex = 5;
			label5.Text = "E2PROM";
			label6.AutoSize = true;
			label6.Font = new System.Drawing.Font("Verdana", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			label6.Location = new System.Drawing.Point(8, 114);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(33, 14);
			label6.TabIndex = 6;
			label6.Text = "RAM";
			label7.AutoSize = true;
			label7.Font = new System.Drawing.Font("Verdana", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			label7.Location = new System.Drawing.Point(128, 42);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(45, 14);
			label7.TabIndex = 7;
			label7.Text = "Actual";
			label8.AutoSize = true;
			label8.Font = new System.Drawing.Font("Verdana", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			label8.Location = new System.Drawing.Point(219, 42);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(63, 14);
			label8.TabIndex = 8;
			label8.Text = "Available";
			label9.AutoSize = true;
			label9.Font = new System.Drawing.Font("Verdana", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			label9.Location = new System.Drawing.Point(316, 42);
			label9.Name = "label9";
			label9.Size = new System.Drawing.Size(70, 14);
			label9.TabIndex = 9;
			label9.Text = "Difference";
			pictureFlash.Image = (System.Drawing.Image)componentResourceManager.GetObject("pictureFlash.Image");
			pictureFlash.Location = new System.Drawing.Point(408, 60);
			pictureFlash.Name = "pictureFlash";
			pictureFlash.Size = new System.Drawing.Size(24, 23);
			pictureFlash.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			pictureFlash.TabIndex = 10;
			pictureFlash.TabStop = false;
			pictureE2prom.Image = (System.Drawing.Image)componentResourceManager.GetObject("pictureE2prom.Image");
			pictureE2prom.Location = new System.Drawing.Point(408, 84);
			pictureE2prom.Name = "pictureE2prom";
			pictureE2prom.Size = new System.Drawing.Size(24, 23);
			pictureE2prom.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			pictureE2prom.TabIndex = 11;
			pictureE2prom.TabStop = false;
			pictureRam.Image = (System.Drawing.Image)componentResourceManager.GetObject("pictureRam.Image");
			pictureRam.Location = new System.Drawing.Point(408, 108);
			pictureRam.Name = "pictureRam";
			pictureRam.Size = new System.Drawing.Size(24, 23);
			pictureRam.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			pictureRam.TabIndex = 12;
			pictureRam.TabStop = false;
			lblActualE2prom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblActualE2prom.Font = new System.Drawing.Font("Verdana", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			lblActualE2prom.Location = new System.Drawing.Point(95, 84);
			lblActualE2prom.Name = "lblActualE2prom";
			lblActualE2prom.Size = new System.Drawing.Size(101, 23);
			lblActualE2prom.TabIndex = 13;
			lblActualE2prom.Text = "0";
			lblActualE2prom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			lblAvailableE2prom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblAvailableE2prom.Font = new System.Drawing.Font("Verdana", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			lblAvailableE2prom.Location = new System.Drawing.Point(198, 84);
			lblAvailableE2prom.Name = "lblAvailableE2prom";
			lblAvailableE2prom.Size = new System.Drawing.Size(101, 23);
			lblAvailableE2prom.TabIndex = 14;
			lblAvailableE2prom.Text = "0";
			lblAvailableE2prom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			lblDifferenceE2prom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblDifferenceE2prom.Font = new System.Drawing.Font("Verdana", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			lblDifferenceE2prom.Location = new System.Drawing.Point(301, 84);
			lblDifferenceE2prom.Name = "lblDifferenceE2prom";
			lblDifferenceE2prom.Size = new System.Drawing.Size(101, 23);
			lblDifferenceE2prom.TabIndex = 15;
			lblDifferenceE2prom.Text = "0";
			lblDifferenceE2prom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			lblActualRam.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblActualRam.Font = new System.Drawing.Font("Verdana", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			lblActualRam.Location = new System.Drawing.Point(95, 108);
			lblActualRam.Name = "lblActualRam";
			lblActualRam.Size = new System.Drawing.Size(101, 23);
			lblActualRam.TabIndex = 16;
			lblActualRam.Text = "0";
			lblActualRam.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			lblAvailableRam.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblAvailableRam.Font = new System.Drawing.Font("Verdana", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			lblAvailableRam.Location = new System.Drawing.Point(198, 108);
			lblAvailableRam.Name = "lblAvailableRam";
			lblAvailableRam.Size = new System.Drawing.Size(101, 23);
			lblAvailableRam.TabIndex = 17;
			lblAvailableRam.Text = "0";
			lblAvailableRam.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			lblDifferenceRam.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblDifferenceRam.Font = new System.Drawing.Font("Verdana", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			lblDifferenceRam.Location = new System.Drawing.Point(301, 108);
			lblDifferenceRam.Name = "lblDifferenceRam";
			lblDifferenceRam.Size = new System.Drawing.Size(101, 23);
			lblDifferenceRam.TabIndex = 18;
			lblDifferenceRam.Text = "0";
			lblDifferenceRam.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			label16.AutoSize = true;
			label16.Font = new System.Drawing.Font("Verdana", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			label16.Location = new System.Drawing.Point(18, 13);
			label16.Name = "label16";
			label16.Size = new System.Drawing.Size(59, 14);
			label16.TabIndex = 19;
			label16.Text = "DEVICE:";
			labelInfo.Font = new System.Drawing.Font("Verdana", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			labelInfo.ForeColor = System.Drawing.Color.Red;
			labelInfo.Location = new System.Drawing.Point(97, 351);
			labelInfo.Name = "labelInfo";
			labelInfo.Size = new System.Drawing.Size(289, 55);
			labelInfo.TabIndex = 20;
			labelInfo.Text = "Try reducing the resources used by your application (logic blocks, hotspots, parameters, alarms)";
			labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			labelAttention.Font = new System.Drawing.Font("Verdana", 11.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			labelAttention.ForeColor = System.Drawing.Color.Red;
			labelAttention.Location = new System.Drawing.Point(92, 309);
			labelAttention.Name = "labelAttention";
			labelAttention.Size = new System.Drawing.Size(310, 49);
			labelAttention.TabIndex = 21;
			labelAttention.Text = "Attention please:  used memory doesn't fit the selected device!";
			labelAttention.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			lblModel.AutoSize = true;
			lblModel.Font = new System.Drawing.Font("Verdana", 11.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			lblModel.Location = new System.Drawing.Point(84, 10);
			lblModel.Name = "lblModel";
			lblModel.Size = new System.Drawing.Size(23, 18);
			lblModel.TabIndex = 22;
			lblModel.Text = "...";
			label1.AutoSize = true;
			label1.Font = new System.Drawing.Font("Verdana", 11.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			label1.Location = new System.Drawing.Point(84, 166);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(159, 18);
			label1.TabIndex = 24;
			label1.Text = "MMIGRS DISPLAY";
			label2.AutoSize = true;
			label2.Font = new System.Drawing.Font("Verdana", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			label2.Location = new System.Drawing.Point(18, 170);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(59, 14);
			label2.TabIndex = 23;
			label2.Text = "DEVICE:";
			label3.AutoSize = true;
			label3.Font = new System.Drawing.Font("Verdana", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			label3.Location = new System.Drawing.Point(8, 281);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(33, 14);
			label3.TabIndex = 27;
			label3.Text = "RAM";
			label10.AutoSize = true;
			label10.Font = new System.Drawing.Font("Verdana", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			label10.Location = new System.Drawing.Point(8, 257);
			label10.Name = "label10";
			label10.Size = new System.Drawing.Size(59, 14);
			label10.TabIndex = 26;
			label10.Text = "E2PROM";
			label11.AutoSize = true;
			label11.Font = new System.Drawing.Font("Verdana", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			label11.Location = new System.Drawing.Point(8, 232);
			label11.Name = "label11";
			label11.Size = new System.Drawing.Size(46, 14);
			label11.TabIndex = 25;
			label11.Text = "FLASH";
			label12.AutoSize = true;
			label12.Font = new System.Drawing.Font("Verdana", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			label12.Location = new System.Drawing.Point(316, 206);
			label12.Name = "label12";
			label12.Size = new System.Drawing.Size(70, 14);
			label12.TabIndex = 30;
			label12.Text = "Difference";
			label13.AutoSize = true;
			label13.Font = new System.Drawing.Font("Verdana", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			label13.Location = new System.Drawing.Point(219, 206);
			label13.Name = "label13";
			label13.Size = new System.Drawing.Size(63, 14);
			label13.TabIndex = 29;
			label13.Text = "Available";
			label14.AutoSize = true;
			label14.Font = new System.Drawing.Font("Verdana", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			label14.Location = new System.Drawing.Point(128, 206);
			label14.Name = "label14";
			label14.Size = new System.Drawing.Size(45, 14);
			label14.TabIndex = 28;
			label14.Text = "Actual";
			lblActualFlashMMI.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblActualFlashMMI.Font = new System.Drawing.Font("Verdana", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			lblActualFlashMMI.Location = new System.Drawing.Point(95, 227);
			lblActualFlashMMI.Name = "lblActualFlashMMI";
			lblActualFlashMMI.Size = new System.Drawing.Size(101, 23);
			lblActualFlashMMI.TabIndex = 31;
			lblActualFlashMMI.Text = "0";
			lblActualFlashMMI.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			lblAvailableFlashMMI.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblAvailableFlashMMI.Font = new System.Drawing.Font("Verdana", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			lblAvailableFlashMMI.Location = new System.Drawing.Point(198, 227);
			lblAvailableFlashMMI.Name = "lblAvailableFlashMMI";
			lblAvailableFlashMMI.Size = new System.Drawing.Size(101, 23);
			lblAvailableFlashMMI.TabIndex = 32;
			lblAvailableFlashMMI.Text = "0";
			lblAvailableFlashMMI.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			lblDifferenceFlashMMI.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblDifferenceFlashMMI.Font = new System.Drawing.Font("Verdana", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			lblDifferenceFlashMMI.Location = new System.Drawing.Point(301, 227);
			lblDifferenceFlashMMI.Name = "lblDifferenceFlashMMI";
			lblDifferenceFlashMMI.Size = new System.Drawing.Size(101, 23);
			lblDifferenceFlashMMI.TabIndex = 33;
			lblDifferenceFlashMMI.Text = "0";
			lblDifferenceFlashMMI.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			lblActualE2promMMI.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblActualE2promMMI.Font = new System.Drawing.Font("Verdana", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			lblActualE2promMMI.Location = new System.Drawing.Point(95, 252);
			lblActualE2promMMI.Name = "lblActualE2promMMI";
			lblActualE2promMMI.Size = new System.Drawing.Size(101, 23);
			lblActualE2promMMI.TabIndex = 34;
			lblActualE2promMMI.Text = "0";
			lblActualE2promMMI.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			lblAvailableE2promMMI.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblAvailableE2promMMI.Font = new System.Drawing.Font("Verdana", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			lblAvailableE2promMMI.Location = new System.Drawing.Point(198, 252);
			lblAvailableE2promMMI.Name = "lblAvailableE2promMMI";
			lblAvailableE2promMMI.Size = new System.Drawing.Size(101, 23);
			lblAvailableE2promMMI.TabIndex = 35;
			lblAvailableE2promMMI.Text = "0";
			lblAvailableE2promMMI.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			lblDifferenceE2promMMI.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblDifferenceE2promMMI.Font = new System.Drawing.Font("Verdana", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			lblDifferenceE2promMMI.Location = new System.Drawing.Point(301, 252);
			lblDifferenceE2promMMI.Name = "lblDifferenceE2promMMI";
			lblDifferenceE2promMMI.Size = new System.Drawing.Size(101, 23);
			lblDifferenceE2promMMI.TabIndex = 36;
			lblDifferenceE2promMMI.Text = "0";
			lblDifferenceE2promMMI.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			lblActualRamMMI.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblActualRamMMI.Font = new System.Drawing.Font("Verdana", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			lblActualRamMMI.Location = new System.Drawing.Point(95, 276);
			lblActualRamMMI.Name = "lblActualRamMMI";
			lblActualRamMMI.Size = new System.Drawing.Size(101, 23);
			lblActualRamMMI.TabIndex = 37;
			lblActualRamMMI.Text = "0";
			lblActualRamMMI.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			lblAvailableRamMMI.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblAvailableRamMMI.Font = new System.Drawing.Font("Verdana", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			lblAvailableRamMMI.Location = new System.Drawing.Point(198, 276);
			lblAvailableRamMMI.Name = "lblAvailableRamMMI";
			lblAvailableRamMMI.Size = new System.Drawing.Size(101, 23);
			lblAvailableRamMMI.TabIndex = 38;
			lblAvailableRamMMI.Text = "0";
			lblAvailableRamMMI.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			lblDifferenceRamMMI.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblDifferenceRamMMI.Font = new System.Drawing.Font("Verdana", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			lblDifferenceRamMMI.Location = new System.Drawing.Point(301, 276);
			lblDifferenceRamMMI.Name = "lblDifferenceRamMMI";
			lblDifferenceRamMMI.Size = new System.Drawing.Size(101, 23);
			lblDifferenceRamMMI.TabIndex = 39;
			lblDifferenceRamMMI.Text = "0";
			lblDifferenceRamMMI.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			pictureFlashMMI.Image = (System.Drawing.Image)componentResourceManager.GetObject("pictureFlashMMI.Image");
			pictureFlashMMI.Location = new System.Drawing.Point(408, 227);
			pictureFlashMMI.Name = "pictureFlashMMI";
			pictureFlashMMI.Size = new System.Drawing.Size(24, 23);
			pictureFlashMMI.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			pictureFlashMMI.TabIndex = 40;
			pictureFlashMMI.TabStop = false;
			pictureE2promMMI.Image = (System.Drawing.Image)componentResourceManager.GetObject("pictureE2promMMI.Image");
			pictureE2promMMI.Location = new System.Drawing.Point(408, 252);
			pictureE2promMMI.Name = "pictureE2promMMI";
			pictureE2promMMI.Size = new System.Drawing.Size(24, 23);
			pictureE2promMMI.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			pictureE2promMMI.TabIndex = 41;
			pictureE2promMMI.TabStop = false;
			pictureRamMMI.Image = (System.Drawing.Image)componentResourceManager.GetObject("pictureRamMMI.Image");
			pictureRamMMI.Location = new System.Drawing.Point(408, 276);
			pictureRamMMI.Name = "pictureRamMMI";
			pictureRamMMI.Size = new System.Drawing.Size(24, 23);
			pictureRamMMI.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			pictureRamMMI.TabIndex = 42;
			pictureRamMMI.TabStop = false;
			labelCompileOk.Font = new System.Drawing.Font("Verdana", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			labelCompileOk.Location = new System.Drawing.Point(92, 321);
			labelCompileOk.Name = "labelCompileOk";
			labelCompileOk.Size = new System.Drawing.Size(305, 55);
			labelCompileOk.TabIndex = 43;
			labelCompileOk.Text = "Compilation successfully completed !";
			labelCompileOk.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(450, 456);
			Controls.Add(labelCompileOk);
			Controls.Add(pictureRamMMI);
			Controls.Add(pictureE2promMMI);
			Controls.Add(pictureFlashMMI);
			Controls.Add(lblDifferenceRamMMI);
			Controls.Add(lblAvailableRamMMI);
			Controls.Add(lblActualRamMMI);
			Controls.Add(lblDifferenceE2promMMI);
			Controls.Add(lblAvailableE2promMMI);
			Controls.Add(lblActualE2promMMI);
			Controls.Add(lblDifferenceFlashMMI);
			Controls.Add(lblAvailableFlashMMI);
			Controls.Add(lblActualFlashMMI);
			Controls.Add(label12);
			Controls.Add(label13);
			Controls.Add(label14);
			Controls.Add(label3);
			Controls.Add(label10);
			Controls.Add(label11);
			Controls.Add(label1);
			Controls.Add(label2);
			Controls.Add(lblModel);
			Controls.Add(labelAttention);
			Controls.Add(labelInfo);
			Controls.Add(label16);
			Controls.Add(lblDifferenceRam);
			Controls.Add(lblAvailableRam);
			Controls.Add(lblActualRam);
			Controls.Add(lblDifferenceE2prom);
			Controls.Add(lblAvailableE2prom);
			Controls.Add(lblActualE2prom);
			Controls.Add(pictureRam);
			Controls.Add(pictureE2prom);
			Controls.Add(pictureFlash);
			Controls.Add(label9);
			Controls.Add(label8);
			Controls.Add(label7);
			Controls.Add(label6);
			Controls.Add(label5);
			Controls.Add(label4);
			Controls.Add(lblDifferenceFlash);
			Controls.Add(lblAvailableFlash);
			Controls.Add(lblActualFlash);
			Controls.Add(buttonOK);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "frmCheckSize";
			base.ShowInTaskbar = false;
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "Check code size and memory usage";
			((System.ComponentModel.ISupportInitialize)pictureFlash).EndInit();
			((System.ComponentModel.ISupportInitialize)pictureE2prom).EndInit();
			((System.ComponentModel.ISupportInitialize)pictureRam).EndInit();
			((System.ComponentModel.ISupportInitialize)pictureFlashMMI).EndInit();
			((System.ComponentModel.ISupportInitialize)pictureE2promMMI).EndInit();
			((System.ComponentModel.ISupportInitialize)pictureRamMMI).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
