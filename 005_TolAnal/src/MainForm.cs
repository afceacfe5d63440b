/*
 * Runs the main window of a TL/OSL glow curve analyzer around one Composer, which holds the
 * current project (material, data sets, glow curves, unknowns), and one TLRegistry, which supplies
 * the protocols and remembered file paths. Menu handlers load and save projects, materials and
 * glow data as XML, open editing dialogs and start OptimaDialog fits. After loading, adding or
 * removing data they call adjustForm to rebuild the menus and ComposerUC.allAdjust to refresh the
 * display. The composer's isModified flag drives confirmProjectSave, which New, Open Project, Open
 * Material and closing call before the current data is replaced. Two hidden Analysis items run
 * batch routines that simulate curves, fit them with four kinetic models and write tab-separated
 * result tables.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Text;

using TlOslFtn;
using TlOslData;
using TlOslUserCtrl;
using Optimize;

namespace TolAnal
{
    public class MainForm : Form
    {
        /// <summary>
        /// Settings shared with the rest of the program: temperature, optimisation and view
        /// protocols, plus the latest and recent file names that set the file dialogs' starting
        /// folders. saveAll writes them back when the form closes.
        /// </summary>
        private TLRegistry registry;
        /// <summary>
        /// The current project. tmiNew_Click replaces it with a new object, which must then be
        /// handed to composerUC again. Dialogs receive this reference and edit the same object.
        /// </summary>
        private Composer composer;
        /// <summary>
        /// Path of the current project. Until a load or a Save As it holds the bare name
        /// TLproject1, which only feeds the window title and is not used as a save target while
        /// isProjectFilePathFiexed is false.
        /// </summary>
        private string currentProjectFilePath = "TLproject1";
        /// <summary>
        /// True once currentProjectFilePath came from a successful load or a Save As to a project
        /// file. Save Project writes straight to that path when true and falls back to Save Project
        /// As when false. New resets it.
        /// </summary>
        private bool isProjectFilePathFiexed = false;

        /// <summary>
        /// Designer component container, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip msMainMenu;
        private System.Windows.Forms.ToolStripMenuItem tmiFile;
        private System.Windows.Forms.ToolStripMenuItem tmiEdit;
        private System.Windows.Forms.ToolStripMenuItem tmiView;
        private System.Windows.Forms.ToolStripMenuItem tmiNew;
        private System.Windows.Forms.ToolStripMenuItem tmiOpenProject;
        private System.Windows.Forms.ToolStripMenuItem tmiSaveProject;
        private System.Windows.Forms.ToolStripMenuItem tmiSaveProjectAs;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem tmiAddGlowData;
        private System.Windows.Forms.ToolStripMenuItem tmiSaveGlowData;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem tmiNewMaterial;
        private System.Windows.Forms.ToolStripMenuItem tmiOpenMaterial;
        private System.Windows.Forms.ToolStripMenuItem tmiSaveMaterial;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem tmiRecentProject;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem tmiExit;
        private System.Windows.Forms.ToolStripMenuItem tmiAnalysis;
        private System.Windows.Forms.ToolStripMenuItem tmiMaterial;
        private System.Windows.Forms.ToolStripMenuItem tmiOption;
        private System.Windows.Forms.ToolStripMenuItem tmlHelp;
        private System.Windows.Forms.ToolStripMenuItem tmiEditDataSet;
        private System.Windows.Forms.ToolStripMenuItem tmiEditGlowData;
        private System.Windows.Forms.ToolStripMenuItem tmiProjectReport;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem tmiListTLOSLData;
        private System.Windows.Forms.ToolStripMenuItem tmiPlotGraph;
        private System.Windows.Forms.ToolStripMenuItem tmiPlotTheoreticalTLOSLGraph;
        private System.Windows.Forms.ToolStripMenuItem tmiPlotEachTrapGraph;
        private System.Windows.Forms.ToolStripMenuItem tmiPlotTempStimLightGraph;
        private System.Windows.Forms.ToolStripMenuItem tmiDeconvolution;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem tmiMultipleAnalysis;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem tmiAutoGenerate;
        private System.Windows.Forms.ToolStripMenuItem tmiAddTrap;
        private System.Windows.Forms.ToolStripMenuItem tmiEditTrap;
        private System.Windows.Forms.ToolStripMenuItem tmiRemoveTrap;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem tmiLoadMaterialDB;
        private System.Windows.Forms.ToolStripMenuItem tmiTLOSLdata;
        private System.Windows.Forms.ToolStripMenuItem tmiFittingStrategy;
        private System.Windows.Forms.ToolStripMenuItem tmiViewOption;
        private System.Windows.Forms.ToolStripMenuItem tmiHelpOnHelp;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem tmiAbout;
        private System.Windows.Forms.StatusStrip stsStatus;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        /// <summary>
        /// Displays the composer's data sets and graphs. Its selectedPageNumber picks the data set
        /// that the Glow Data menus act on.
        /// </summary>
        private ComposerUC composerUC;
        private System.Windows.Forms.ToolStripMenuItem tmiAutoGenerate2;

        #region ƒRƒ“ƒXƒgƒ‰ƒNƒ^ & Šù’è‚â‚è•û
        /// <summary>
        /// Starts with an empty project. InitializeComponent must run first because initialSetting
        /// uses composerUC and the menu items it creates.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            initialSetting();
        }
        /// <summary>
        /// Starts the same way, then opens a project or material file given on the command line.
        /// </summary>
        public MainForm(String[] args)
        {
            InitializeComponent();
            initialSetting();
			// Only a single argument is used. With none or several, the window opens with the
			// empty project.
			if (args.Length == 1) {
				String dataFilePath = args[0];
				FileInfo fileInfo   = new FileInfo( dataFilePath );
				// The extension is lower-cased, so sample.TLP and sample.tlp both load as
				// projects. Any extension other than .tlp or .tlm is ignored.
				String extension    = fileInfo.Extension.ToLower();
				switch( extension )
				{
					case ".tlp":
						loadProjectFile( dataFilePath );
						break;
					case ".tlm":
						loadMaterialFile( dataFilePath );
						break;
				}
			}
        }

        /// <summary>
        /// Builds the empty project and ties it to the display. The registry must exist first
        /// because the composer takes its temperature protocol and composerUC its view protocol.
        /// composerUC needs both before allAdjust draws, and adjustForm runs last so the menus
        /// match the empty project.
        /// </summary>
        private void initialSetting()
        {
            registry = new TLRegistry();
            // data
            composer = new Composer(new Material(), new Instrument());
            composer.setTempProtocol(registry.tempProtocol);
            composerUC.composer = composer;
            composerUC.viewProtocol = registry.viewProtocol;
            composerUC.allAdjust();
	        adjustForm();
        }
        #endregion

        #region Adjust Control
        /// <summary>
        /// Refreshes the composer display again when the form loads, after the constructor has
        /// already adjusted it for the empty or command-line project.
        /// </summary>
        private void MainForm_Load(object sender, System.EventArgs e)
        {
            composerUC.allAdjust();
        }

        private void miOpenProject_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Reads a project XML file into the existing composer and makes it the current project.
        /// After showing a message it returns false if loading or parsing throws.
        /// tmiMultipleAnalysis uses that result to skip the file, and the other callers ignore it.
        /// </summary>
        private bool loadProjectFile(string projectFileName)
        {
            XmlDocument document = new XmlDocument();
            try {
                // XmlDocument.Load throws for a missing file or malformed XML, and setFromXML may
                // throw on content it cannot read. The bare catch handles every case the same way.
                document.Load(projectFileName);
                XmlElement element = document.DocumentElement;
                composer.setFromXML(element);
            }
            catch {
                System.Windows.Forms.MessageBox.Show(
                    "Can't read project file. Check File and Try Again",
                    "Fail to Open Project");
                return false;
            }
            // The path, title and recent-file name are set only after the XML is read.
            isProjectFilePathFiexed = true;
            currentProjectFilePath = projectFileName;
            // For data\run1.tlp the title becomes "TL/OSL Glow Curve Analyzer - run1.tlp".
            this.Text = "TL/OSL Glow Curve Analyzer - " + (new FileInfo(currentProjectFilePath)).Name;
            // Remembered so the next Open Project and Save Project As dialogs start in this
            // folder. Both batch routines also write their output beside it.
            registry.baseFileName.latestProjectFileName = currentProjectFilePath;
            composerUC.allAdjust();
	        // Cleared after allAdjust so that a freshly loaded project does not prompt for saving
	        // on the next New, Open or close.
	        composer.isModified = false;
	        adjustForm();
            return true;
        }

        /// <summary>
        /// Replaces the composer's material with the first material element in the file and keeps
        /// the data sets. A failure shows a message, and the caller is not told because nothing is
        /// returned.
        /// </summary>
        private void loadMaterialFile(string matrialFileName)
        {
            try {
                // Recorded before reading, so the next Open Material dialog starts in this folder
                // even when this file turns out to be unreadable.
                registry.baseFileName.latestMaterialFileName = matrialFileName;
                XmlDocument document = new XmlDocument();
                document.Load(matrialFileName);
				// The XPath //material finds the first material element at any depth. A file whose
				// root is material and one wrapped in materialList, as tmiSaveMaterial writes, are
				// both accepted.
				XmlElement element= (XmlElement)document.SelectSingleNode("//material");
                composer.setMaterialFromXML(element);
                composerUC.allAdjust();
                // A new material changes the project, so the flag is set and confirmProjectSave
                // will ask before the project is discarded.
                composer.isModified = true;
                adjustForm();
            } // try
            catch {
            System.Windows.Forms.MessageBox.Show(
                "Can't read material file. Check File and Try Again",
                "Fail to Open Material Data");
             }
        }

        private void allAdjustMenuItem()
        {
        }

        /// <summary>
        /// Asks whether to save a modified project. Returns true when the caller may go on (saved,
        /// discarded, or nothing to save) and false when it must stop. An unmodified project
        /// returns true without asking.
        /// </summary>
        private bool confirmProjectSave() {
            if ( composer.isModified ) {
                String s = "Project Data are Modified or Created. (or Material Data)\r\n \r\nAre You Sure to Save Project Data?\r\n \r\n";
                // When a path is fixed the Yes line names the target file. Otherwise it says a
                // file name will be requested.
                if ( isProjectFilePathFiexed ) s += "'Yes' - save project data file to " + (new FileInfo( currentProjectFilePath )).Name + ",\r\n";
                else                           s += "'Yes' - save project data with asking file name,\r\n";
                s += "'No' - discard data,\r\n'Cancel' - cancel this action";
                DialogResult choice = MessageBox.Show(
                    s, 
                    "Save the Project Data Alert", 
                    System.Windows.Forms.MessageBoxButtons.YesNoCancel);
                switch(choice) {
                    case DialogResult.Yes :
                        // When no path is set yet, saving goes through Save Project As and its
                        // file dialog. A cancelled dialog or a failed save leaves the project
                        // modified, which stops the caller's action as Cancel does.
                        tmiSaveProject_Click(this, new EventArgs());
                        return !composer.isModified;
                    case DialogResult.No :
                        return true;
                    case DialogResult.Cancel :
                        return false;
                }
            } // if
            return true;
        }
        /// <summary>
        /// The window closes only if confirmProjectSave agrees. Otherwise e.Cancel keeps it open
        /// and nothing is saved.
        /// </summary>
        private void MainForm_FormClosing(object sender, 
			System.Windows.Forms.FormClosingEventArgs e) {
            if ( confirmProjectSave() ) {
                e.Cancel = false;
                // save registry
                registry.saveAll();
				try {
					// Removes the report pages that tmiProjectReport_Click left in the user data
					// folder. The seven ? slots match the seven letters from randomString(7,
					// false). Any error, such as a file still in use, is swallowed so that closing
					// goes on.
					foreach ( String tempFilePath in Directory.GetFiles( Application.UserAppDataPath, "__temp???????.html" ) ) {
						File.Delete( tempFilePath );
					}
				} catch ( Exception ) {}
            } else e.Cancel = true;
        }
        #endregion

        #region Form Adjust
        /// <summary>
        /// Recomputes which menu items are enabled and rebuilds the per-index submenus (traps, glow
        /// data, data sets, recent projects) from the current composer and registry. It runs after
        /// loads, additions and removals and whenever the Analysis menu opens.
        /// </summary>
        private void adjustForm() {
			// have Material data ?
			bool hasMaterial = composer.material.getNumberOfParam() > 0;
			// A material with at least one parameter enables saving, reporting and trap editing.
			// With none, those items are disabled and their submenus are left as they were.
			if ( hasMaterial ) {
				tmiSaveMaterial.Enabled     = true;
				tmiSaveProject.Enabled      = true;
				tmiSaveProjectAs.Enabled    = true;
				tmiProjectReport.Enabled    = true;
				tmiEditTrap.Enabled         = true;
				// Cleared first so that the rebuild adds one fresh item per trap. The old items
				// and their Click handlers go with the clear and do not pile up.
				tmiEditTrap.DropDownItems.Clear();
				// The trap count comes from the Int model's trap list or from the OTOR list.
				// miEditTrapEach_Click and miRemoveTrapEach_Click make the same choice when they
				// pick a dialog or a removal method.
				int numTraps = composer.material.materialModel == MaterialModel.Int ? composer.material.intModel.trapParamList.Count : composer.material.otorList.Count;
				for ( int index = 0; index < numTraps; index++ ) {
					ToolStripMenuItem trapItem  = new ToolStripMenuItem();
					tmiEditTrap.DropDownItems.Add( trapItem );
					// The item's Name holds the zero-based trap index as text, and the handler
					// parses it back. The label is one-based, so Name "0" shows as Trap #1.
					trapItem.Name               = "" + index;
					trapItem.Text               = "Trap #" + (index+1);
					trapItem.Click              += new System.EventHandler(this.miEditTrapEach_Click);
				}
				tmiRemoveTrap.Enabled           = true;
				tmiRemoveTrap.DropDownItems.Clear();
				for ( int index = 0; index < numTraps; index++ ) {
					ToolStripMenuItem trapItem  = new ToolStripMenuItem();
					tmiRemoveTrap.DropDownItems.Add( trapItem );
					trapItem.Name               = "" + index;
					trapItem.Text               = "Trap #" + (index+1);
					trapItem.Click              += new System.EventHandler(this.miRemoveTrapEach_Click);
				}
			}
			else {
				tmiSaveMaterial.Enabled     = false;
				tmiSaveProject.Enabled      = false;
				tmiSaveProjectAs.Enabled    = false;
				tmiProjectReport.Enabled    = false;
				tmiEditTrap.Enabled         = false;
				tmiRemoveTrap.Enabled       = false;
			}
			// have data ?
			bool hasData = false;
			// hasData becomes true as soon as any data set holds a glow curve. Data sets with no
			// curves do not count.
			for ( int index = 0; index < composer.treatmentList.Count; index++ ) {
				Treatment treatment = composer.treatmentList[index];
				if ( treatment.glowDataList.Count > 0 ) {
					hasData = true;
					break;
				}
			}
			// any unknown parameters ?
			bool hasUnknowns = false;
			// An empty unknowns array keeps Deconvolution disabled below.
			if ( composer.unknowns.Length > 0 ) hasUnknowns = true;
			if ( hasData ) {
				tmiSaveGlowData.Enabled     = true;
				tmiEditGlowData.Enabled     = true;
				// Both submenus list the glow curves of the data set selected in composerUC. For
				// page 0 the titles read Data Set #1.
				tmiSaveGlowData.Text        = "Save Glow Data [Data Set #" + (composerUC.selectedPageNumber+1) + "]";
				tmiEditGlowData.Text        = "Glow Data Information [Data Set #" + (composerUC.selectedPageNumber+1) + "]";
				tmiSaveGlowData.DropDownItems.Clear();
				tmiEditGlowData.DropDownItems.Clear();
				// Indexes treatmentList by the selected page, so selectedPageNumber must be in
				// range whenever glow data exists.
				Treatment treatment               = composer.treatmentList[composerUC.selectedPageNumber];
				for (int index = 0; index < treatment.glowDataList.Count; index++) {
					ToolStripMenuItem saveGlowDataItem = new ToolStripMenuItem();
					tmiSaveGlowData.DropDownItems.Add( saveGlowDataItem );
					saveGlowDataItem.Text           = "Glow Data #" + (index+1);
					saveGlowDataItem.Name           = "" + index;
					saveGlowDataItem.Click          += new System.EventHandler(this.tmiSaveGlowDataEach_Click);
					ToolStripMenuItem editGlowDataItem = new ToolStripMenuItem();
					tmiEditGlowData.DropDownItems.Add( editGlowDataItem );
					editGlowDataItem.Name           = "" + index;
					editGlowDataItem.Text           = "Glow Data #" + (index+1);
					editGlowDataItem.Click          += new System.EventHandler(this.miEditGlowDataEach_Click);
				}
			}
			else {
				tmiSaveGlowData.Enabled             = false;
				tmiEditGlowData.Enabled             = false;
			}
			// Deconvolution needs all three: glow data to fit, a material with parameters, and at
			// least one unknown.
			if ( hasData && hasMaterial && hasUnknowns )
				tmiDeconvolution.Enabled            = true;
			else tmiDeconvolution.Enabled           = false;
			// Unlike hasData, dataExist only asks whether any data set exists, even an empty one.
			// It gates listing, plotting, data set editing and Add Trap.
			bool dataExist                          = (composer.treatmentList.Count > 0);
			if ( dataExist ) {
				tmiListTLOSLData.Enabled            = true;
				tmiPlotTheoreticalTLOSLGraph.Enabled= true;
				tmiPlotEachTrapGraph.Enabled        = true;
				tmiPlotTempStimLightGraph.Enabled   = true;
				tmiEditDataSet.Enabled              = true;
				tmiEditDataSet.DropDownItems.Clear();
				Treatment treatment                 = composer.treatmentList[composerUC.selectedPageNumber];
				// One Data Set item per treatment, named by its zero-based index for
				// miEditDataSetEach_Click.
				for ( int index = 0; index < composer.treatmentList.Count; index++ ) {
					ToolStripMenuItem dataItem      = new ToolStripMenuItem();
					tmiEditDataSet.DropDownItems.Add( dataItem );
					dataItem.Name                   = "" + index;
					dataItem.Text                   = "Data Set #" + (index+1);
					dataItem.Click                  += new System.EventHandler(this.miEditDataSetEach_Click);
				}
				tmiAddTrap.Enabled                  = true;
			}
			else {
				tmiListTLOSLData.Enabled            = false;
				tmiPlotTheoreticalTLOSLGraph.Enabled= false;
				tmiPlotEachTrapGraph.Enabled        = false;
				tmiPlotTempStimLightGraph.Enabled   = false;
				tmiEditDataSet.Enabled              = false;
				tmiAddTrap.Enabled                  = false;
			}
			// The check marks are copied from the registry on every call, so changes made in the
			// option dialog show up here.
			tmiListTLOSLData.Checked                = registry.viewProtocol.showData;
			tmiPlotTempStimLightGraph.Checked       = registry.viewProtocol.showTempGraph;
			tmiPlotEachTrapGraph.Checked            = registry.viewProtocol.showEachTrapGraph;
			tmiPlotTheoreticalTLOSLGraph.Checked    = registry.viewProtocol.showSumGraph;
			tmiRecentProject.DropDownItems.Clear();
			// validCount numbers only the non-empty recent entries, while Name keeps the array
			// index. With entries in slots 0 and 2 the labels read &1 and &2 but the names are 0
			// and 2, so the click handler finds the right path.
			int validCount                          = 1;
			for ( int index = 0; index < registry.baseFileName.recentProjectFileNameArray.Length; index++ ) {
				String eachProjectFilePath      = registry.baseFileName.recentProjectFileNameArray[index];
				if ( eachProjectFilePath != null && eachProjectFilePath != "" ) {
					ToolStripMenuItem dataItem      = new ToolStripMenuItem();
					tmiRecentProject.DropDownItems.Add( dataItem );
					dataItem.Name                   = "" + index;
					// The leading & makes the number the item's keyboard mnemonic.
					dataItem.Text                   = "&" + (validCount++) + " " + eachProjectFilePath;
					dataItem.Click                  += new EventHandler(this.tmiRecentProjectEach_Click);
				}
			}
			// If validCount is still 1, no entry was added, so Recent Project is disabled.
			if ( validCount == 1 ) tmiRecentProject.Enabled = false;
			else tmiRecentProject.Enabled = true;
        }
        #endregion

        #region Edit Control
        /// <summary>
        /// Opens the option dialog with the registry's protocols, on the page given by index. The
        /// TL/OSL Data, Fitting Strategy and View items pass 0, 1 and 2.
        /// </summary>
        private void editOption(int index) {
            OptionDialog optionDialog = 
                new OptionDialog();
            optionDialog.setProtocol(
                registry.tempProtocol,
                registry.optimaProtocol,
                registry.viewProtocol
                );
            optionDialog.Index = index;
            
            // The form and display are refreshed only when the dialog returns OK.
            if ( optionDialog.ShowDialog() == DialogResult.OK ) {
                adjustForm();
                composerUC.allAdjust();
            }
        }
        
        /// <summary>
        /// Loads the recent project whose array index is stored in the clicked item's Name.
        /// </summary>
        private void tmiRecentProjectEach_Click(object sender, System.EventArgs e) {
            int index = System.Convert.ToInt16(((ToolStripMenuItem)sender).Name);
            String projectFilePath  = registry.baseFileName.recentProjectFileNameArray[index];
            loadProjectFile(projectFilePath);
        }

        /// <summary>
        /// Wired to the Analysis menu's DropDownOpening, so the enabled state of Deconvolution is
        /// recomputed just before the menu appears.
        /// </summary>
        private void miAnalysis_Popup(object sender, EventArgs e)
        {
            adjustForm();
        }

        #endregion

        #region composerUC Handling
        /// <summary>
        /// A change of unknowns can switch Deconvolution on or off, so the menus are rebuilt.
        /// </summary>
        private void composerUC_UnknownsChange(object sender, EventArgs e)
        {
            adjustForm();
        }
        /// <summary>
        /// Shows the one-based data set number in the status strip and rebuilds the Glow Data
        /// submenus for the newly selected set.
        /// </summary>
        private void composerUC_SelectedPageNumberChange(object sender, EventArgs e)
        {
            int currentIndex  = composerUC.selectedPageNumber;
            stsStatus.Text    = "View Data Set #" + (currentIndex + 1);
            adjustForm();
        }
        /// <summary>
        /// The glow curve index comes from the page selected inside the data set being edited.
        /// SaveGlowData takes the data set itself from composerUC.selectedPageNumber.
        /// </summary>
        private void composerUC_GlowDataSave(object sender, EventArgs e)
        {
            int glowDataIndex = composerUC.editingTreatmentUC.selectedPageNumber;
            SaveGlowData(glowDataIndex);
        }
        #endregion
        #region Event Handling
        /// <summary>
        /// Opens the editor that matches the material model: the trap dialog for the Int model, the
        /// OTOR dialog otherwise.
        /// </summary>
        private void miEditTrapEach_Click(object sender, EventArgs e)
        {
            int trapIndex           = System.Convert.ToInt16(((ToolStripMenuItem)sender).Name);
            if (composer.material.materialModel == MaterialModel.Int) composerUC.editTrapDialog(trapIndex);
            else composerUC.editOTORDialog(trapIndex);
        }
        /// <summary>
        /// Asks before removing the trap whose index is in the item's Name. On OK the project is
        /// marked modified, and the display and menus are rebuilt so that the remaining traps are
        /// renumbered.
        /// </summary>
        private void miRemoveTrapEach_Click(object sender, EventArgs e)
        {
            int trapIndex = System.Convert.ToInt16(((ToolStripMenuItem)sender).Name);
            if ( MessageBox.Show( 
                    "Are you sure to remove " + (trapIndex+1) + "(th) trap? \n\n" +
                    " If remove trap, The trap imformation can not recover",
                    "Alert - Remove Trap",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK ) {
                composer.isModified = true;
                if (composer.material.materialModel == MaterialModel.Int) composer.removeTrap(trapIndex);
                else composer.removeOTOR(trapIndex);
                composerUC.allAdjust();
                adjustForm();
            }
        }
        private void tmiSaveGlowDataEach_Click(object sender, System.EventArgs e)
        {
            int glowDataIndex     = System.Convert.ToInt16(((ToolStripMenuItem)sender).Name);
            SaveGlowData(glowDataIndex);
        }
        /// <summary>
        /// Writes one glow curve of the selected data set to a file the user picks. The content is
        /// always the XML from glowData.ToXML, whichever filter is chosen.
        /// </summary>
        private void SaveGlowData(int glowDataIndex)
        {
            // glowDataIndex must be within the selected data set's list. The null checks only
            // cover null entries.
            Treatment treatment = composer.treatmentList[composerUC.selectedPageNumber];
            if (treatment == null) return;
            GlowData glowData = treatment.glowDataList[glowDataIndex];
            if (glowData == null) return;
            saveFileDialog.Title = "Save Glow Data [Data Set #" + (composerUC.selectedPageNumber + 1) + 
                " : Glow Data #" + (glowDataIndex + 1) + "]";
            saveFileDialog.Filter           = "TL Data File|*.tld|TL Data Files (Text)|*.dat";
            // Starts in the folder of the last glow data file read or written.
            saveFileDialog.InitialDirectory = (new FileInfo(registry.baseFileName.latestDataFileName)).DirectoryName;
            saveFileDialog.FileName         = "";
            saveFileDialog.FilterIndex      = 1;
            if (saveFileDialog.ShowDialog() == DialogResult.OK) {
                // Remembered before writing, so the next glow data dialog starts in this folder.
                registry.baseFileName.latestDataFileName = saveFileDialog.FileName;
                // compose Document
                XmlDocument document            = TLXmlUtil.getDefaultDoc();
                document.AppendChild( glowData.ToXML( document ) );
                document.Save(saveFileDialog.FileName);
            }
        }
        /// <summary>
        /// Shows the information dialog for the data set whose zero-based index is in the item's
        /// Name. The dialog receives the live treatment and composer.
        /// </summary>
        private void miEditDataSetEach_Click(object sender, System.EventArgs e)
        {
            int treatmentIndex = System.Convert.ToInt16(((ToolStripMenuItem)sender).Name);
            Treatment treatment = composer.treatmentList[treatmentIndex];
            if (treatment == null) return;

            TreatmentInfoDialog treatmentInfoDialog    = new TreatmentInfoDialog();
            treatmentInfoDialog.Text                   = "Data Set #" + (treatmentIndex + 1);
            treatmentInfoDialog.treatment              = treatment;
            treatmentInfoDialog.composer               = composer;
            treatmentInfoDialog.ShowDialog();
        }
        /// <summary>
        /// Shows information for one glow curve of the selected data set. For page 1 and index 2
        /// the title reads Data Set #2 - Glow Data #3.
        /// </summary>
        private void miEditGlowDataEach_Click(object sender, System.EventArgs e)
        {
            int glowDataIndex     = System.Convert.ToInt16(((ToolStripMenuItem)sender).Name);
            Treatment treatment   = composer.treatmentList[composerUC.selectedPageNumber];
            if (treatment == null) return;
            GlowData glowData     = treatment.glowDataList[glowDataIndex];
            GlowDataInfoDialog glowDataInfoDialog   = new GlowDataInfoDialog();
            glowDataInfoDialog.Text                 = "Data Set #" + (composerUC.selectedPageNumber + 1) + " - Glow Data #" + (glowDataIndex + 1);
            glowDataInfoDialog.glowData             = glowData;
            glowDataInfoDialog.treatment            = treatment;
            glowDataInfoDialog.composer             = composer;
            glowDataInfoDialog.ShowDialog();
        }
 
        /// <summary>
        /// Replaces the project with an empty one once confirmProjectSave agrees. The batch
        /// routines also call this, after clearing isModified so that no prompt appears.
        /// </summary>
        private void tmiNew_Click(object sender, System.EventArgs e) {
            if ( confirmProjectSave() ) {
                // A new Composer rather than a cleared one, so it takes the registry's temperature
                // protocol again and must be handed to composerUC.
                composer                        = new Composer(new Material(), new Instrument());
                composer.setTempProtocol(registry.tempProtocol);
                composerUC.composer             = composer;
	            adjustForm();
                // Back to the placeholder name and an unfixed path, so the next Save Project asks
                // for a file.
                currentProjectFilePath = "TLproject1";
                this.Text = "TL Glow Curve Analyzer - " + (new FileInfo(currentProjectFilePath)).Name;
                isProjectFilePathFiexed = false;
                composerUC.allAdjust();
                // Cleared last, after allAdjust, so the empty project starts unmodified.
                composer.isModified             = false;
            }
        }
        /// <summary>
        /// Checks for unsaved changes first, then lets the user pick a .tlp file, starting in the
        /// folder of the last project.
        /// </summary>
        private void tmiOpenProject_Click(object sender, System.EventArgs e) {
            bool doContinue = confirmProjectSave();
            if ( !doContinue ) return;
            openFileDialog.Title            = "Open TL Anal Project File";
            openFileDialog.Filter           = "TL Project Files|*.tlp|All files(*.*)|*.*";
            // FileInfo on the remembered project path gives its folder even when no file by that
            // name exists.
            openFileDialog.InitialDirectory = (new FileInfo(registry.baseFileName.latestProjectFileName)).DirectoryName;
            openFileDialog.FilterIndex      = 1;
            if (openFileDialog.ShowDialog() == DialogResult.OK) {
                loadProjectFile(openFileDialog.FileName);
            }
        }
        /// <summary>
        /// Writes the project to its fixed path with ToXML(document, false). The HTML reports use
        /// the same call with true.
        /// </summary>
        private void tmiSaveProject_Click(object sender, System.EventArgs e) {
            if ( isProjectFilePathFiexed ) {
                // compose Document
                XmlDocument document            = TLXmlUtil.getDefaultDoc();
                document.AppendChild( composer.ToXML( document, false ) );
                // isModified is cleared only after writing. If Save throws, the project still
                // counts as modified.
                try {
                    document.Save( currentProjectFilePath );
                    composer.isModified           = false;
                }
                catch {
                    System.Windows.Forms.MessageBox.Show(
                        "Can't write project file. Check File and Try Again",
                        "Fail to Save Project");
                }
            }
            else { // if project file name is not yet assigned
                // Without a fixed path this becomes Save As, so a Yes in confirmProjectSave also
                // reaches the file dialog.
                tmiSaveProjectAs_Click(this, new EventArgs());
            }
        }
        /// <summary>
        /// Asks for a file and writes either the project or an HTML report, depending on the chosen
        /// filter. With a fixed path the dialog proposes the current file. Otherwise it proposes
        /// the first unused TLprojectN name in the last project folder.
        /// </summary>
        private void tmiSaveProjectAs_Click(object sender, System.EventArgs e) {
            saveFileDialog.Title     = "Save Project";
            if ( isProjectFilePathFiexed ) {
                saveFileDialog.InitialDirectory = (new FileInfo(currentProjectFilePath)).DirectoryName;
                saveFileDialog.FileName         = (new FileInfo(currentProjectFilePath)).Name;
            }
            else {
                String latestDataDirectory      = (new FileInfo(registry.baseFileName.latestProjectFileName)).DirectoryName;
                // final candidate is latestDataDirectory/TLprojectXX.tlp (where XX is number)
                int trialNumber = 1;
                while ( (new FileInfo(Path.Combine(latestDataDirectory, "TLproject" + (trialNumber) + ".tlp"))).Exists ) trialNumber++;
                // Example: if TLproject1.tlp and TLproject2.tlp already exist there, the loop
                // stops at 3 and TLproject3 is proposed.
                saveFileDialog.FileName = "TLproject" + trialNumber;
                saveFileDialog.InitialDirectory = latestDataDirectory;
            }
            // Filter 1 is the project file, 2 the HTML report and 3 any file.
            saveFileDialog.Filter            = "TL Project File|*.tlp|HTML File (HTML)|*.html|All files(*.*)|*.*";
            saveFileDialog.FilterIndex       = 1;

            if (saveFileDialog.ShowDialog() == DialogResult.OK) {
                // FilterIndex is 1-based. Index 1 (and 3, all files) writes the project file and
                // makes it current. Index 2 writes an HTML report built with ToXML(..., true) and
                // leaves the current path unchanged.
                switch ( saveFileDialog.FilterIndex ) {
                    case 1 :
                    case 3 :
                        isProjectFilePathFiexed         = true;
                        currentProjectFilePath          = saveFileDialog.FileName;
                        this.Text = "TL Glow Curve Analyzer - " + (new FileInfo(currentProjectFilePath)).Name;
                        registry.baseFileName.latestProjectFileName = currentProjectFilePath;
                        XmlDocument document          = TLXmlUtil.getDefaultDoc();
                        document.AppendChild( composer.ToXML( document, false ) );
                        document.Save( saveFileDialog.FileName );
                        composer.isModified             = false;
                    break;
                    case 2 :
                        XmlDocument reportDocument     = TLXmlUtil.getDefaultDoc();
                        reportDocument.AppendChild( composer.ToXML( reportDocument, true ) );
                        // The report is rendered through TolAnalReport.xsl from the program
                        // folder. No project XML file is written in this case.
                        TLXmlUtil.Xml2Html( reportDocument, Application.StartupPath + "\\" + "TolAnalReport.xsl", saveFileDialog.FileName );
                    break;
                }
                                        
            }
        }
        /// <summary>
        /// Reads a glow curve file, lets the user review it in TLGlowDialog, then adds it to the
        /// project. The file is read twice: first with a blank Exposure for the preview, then,
        /// after OK, with the exposure entered in the dialog.
        /// </summary>
        private void tmiAddGlowData_Click(object sender, System.EventArgs e) {
            openFileDialog.Title            = "Add Data";
            openFileDialog.Filter           = "TL Glow Data Files|*.tld|TL Glow Data Files (*.txt;*.dat)|*.txt;*.dat|All files(*.*)|*.*";
            openFileDialog.InitialDirectory = (new FileInfo(registry.baseFileName.latestDataFileName)).DirectoryName;
            openFileDialog.FileName         = "";
            openFileDialog.FilterIndex      = 1;
            GlowData glowData = null;
            // Temperature protocol for the first text read. The second read uses the registry's
            // protocol instead.
            TempProtocol tempProtocol = new TempProtocol(false);
            bool isTLDfile = false;
            // Defaults for the reader flags. The text reader sets isDefinedBeta and isCase3
            // through out, and both are handed to the dialog. isDefinedTemp is only passed in and
            // stays true.
            bool isDefinedBeta = true;
            bool isCase3 = false;
            bool isDefinedTemp = true;
            if (openFileDialog.ShowDialog() == DialogResult.OK) {
                String dataFilePath   = openFileDialog.FileName;
                switch (openFileDialog.FilterIndex) {
                    case 1 :
                        // The .tld reader returns its own temperature protocol through ref. It is
                        // reset so a leftover value cannot count as found.
                        tempProtocol  = null;
                        glowData      = TLFileUtil.readXmlTLDataFile(new Exposure(), dataFilePath, ref tempProtocol);
                        isTLDfile     = true;
                    break;
                    default :
                        // Any filter other than the first (text files or all files) goes through
                        // the text reader, which reports what it found in the file through
                        // isDefinedBeta and isCase3.
                        glowData      = TLFileUtil.readTxtTLDataFile(new Exposure(), dataFilePath, tempProtocol,
							out isDefinedBeta, out isCase3, isDefinedTemp);
                    break;
                }
                // A null result means the reader could not parse the file, so the format help
                // below is shown instead.
                if (glowData != null) {
                    TLGlowDialog glowDialog   = new TLGlowDialog();
                    glowDialog.glowData       = glowData;
                    glowDialog.composer       = composer;
                    // A .tld file that carried its own protocol is previewed with it. Otherwise
                    // the registry's protocol is used.
                    if ( isTLDfile && (tempProtocol != null) ) glowDialog.tempProtocol = tempProtocol;
                    else glowDialog.tempProtocol = registry.tempProtocol;
                    glowDialog.isDefinedBeta  = isDefinedBeta;
                    glowDialog.isCase3        = isCase3;
                    // Only OK adds the curve. Cancelling drops the preview and leaves the project
                    // unmodified.
                    if ( glowDialog.ShowDialog() == DialogResult.OK ) {
                        composer.isModified   = true;
                        registry.baseFileName.latestDataFileName = dataFilePath;
						// The Tag of the previewed object is kept so it can be copied onto the
						// object from the second read.
						string localTag = glowData.Tag;
						switch (openFileDialog.FilterIndex) {
							case 1 :
							// When the .tld file gave no protocol, the registry's protocol is
							// passed by ref, so whatever the reader assigns replaces
							// registry.tempProtocol.
							if ( tempProtocol != null )
								glowData      = TLFileUtil.readXmlTLDataFile(glowDialog.exposure, dataFilePath, ref tempProtocol);
							else
								glowData      = TLFileUtil.readXmlTLDataFile(glowDialog.exposure, dataFilePath, ref registry.tempProtocol);
							break;
							default :
								glowData      = TLFileUtil.readTxtTLDataFile(glowDialog.exposure, dataFilePath, registry.tempProtocol,
								out isDefinedBeta, out isCase3, isDefinedTemp);
							break;
						}
						glowData.Tag		  = localTag;
                        glowData.FilePath     = dataFilePath;
                        // addData puts the curve into the project, and the display and menus then
                        // pick up the new counts.
                        composer.addData(glowData);
                        composerUC.allAdjust();
                        adjustForm();
                    }
                }
                else {
                    MessageBox.Show("Fail to Read TL Glow Data File. Please Check Format of the File.\n\n" +
                        "Format are as Following. (in case of Text File)\n\n" + 
                        "[Format 1] Temperature(K):Intensity\n" + 
                        "300.0  0.0\n" + 
                        "310.1  1.01\n" + 
                        "...\n\n" +
                        "[Format 2] Heating Rate, Temperature:Intensity\n" + 
                        "10.0 (Heating Rate)\n" + 
                        "300.0  0.0\n" + 
                        "310.1  1.01\n\n" + 
                        "...\n\n" +
                        "[Format 3] Time(sec):Temperature:Intensity\n" + 
                        "0.0  300.0  0.0\n" +
                        "1.1  310.1  1.01\n" + 
                        "...",
                        "Fail To Read Data");
                }
            }
        }
        private void tmiNewMaterial_Click(object sender, System.EventArgs e) {
        }
        /// <summary>
        /// Asks about saving only when a material with parameters is already loaded. An empty
        /// material is replaced without a prompt.
        /// </summary>
        private void tmiOpenMaterial_Click(object sender, System.EventArgs e) {
            bool doContinue = true;
			bool hasMaterial = composer.material.getNumberOfParam() > 0;
			if ( hasMaterial ) { 
				doContinue = confirmProjectSave();
				if ( !doContinue ) return;
			}
            openFileDialog.Title            = "Open Material";
            openFileDialog.Filter           = "TL Material Files|*.tlm|All files(*.*)|*.*";
            // Starts in the folder of the last material file, which loadMaterialFile records.
            openFileDialog.InitialDirectory = (new FileInfo(registry.baseFileName.latestMaterialFileName)).DirectoryName;
            openFileDialog.FileName         = "";
            openFileDialog.FilterIndex      = 1;
            if (openFileDialog.ShowDialog() == DialogResult.OK) {
                loadMaterialFile(openFileDialog.FileName);
            }
        }
        /// <summary>
        /// Writes the current material and every exposure to a .tlm file whose root is
        /// materialList.
        /// </summary>
        private void tmiSaveMaterial_Click(object sender, System.EventArgs e) {
            saveFileDialog.Filter           = "TL Material File|*.tlm|All files(*.*)|*.*";
            saveFileDialog.InitialDirectory = (new FileInfo(registry.baseFileName.latestMaterialFileName)).DirectoryName;
            saveFileDialog.FileName         = "";
            saveFileDialog.FilterIndex      = 1;
            if (saveFileDialog.ShowDialog() == DialogResult.OK) {
                registry.baseFileName.latestMaterialFileName = saveFileDialog.FileName;
                XmlDocument document            = TLXmlUtil.getDefaultDoc();
                // loadMaterialFile's //material search finds the material element inside this
                // wrapper.
                XmlElement rootElement          = document.CreateElement("materialList");
                document.AppendChild( rootElement );

                // FilePath is set before ToXML so the element is built with the new path.
                composer.material.FilePath      = saveFileDialog.FileName;
                XmlElement element              = composer.material.ToXML(document);
                rootElement.AppendChild( element );
				// Exposures are nested inside the material element, in list order, not beside it.
				for (int index = 0; index < composer.exposureList.Count; index++ ) {
					XmlElement exposureElement  = composer.exposureList[index].ToXML(document);
					element.AppendChild( exposureElement );
				}
                document.Save(saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// Close raises FormClosing, so Exit goes through the same save prompt as the window's
        /// close box.
        /// </summary>
        private void tmiExit_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Renders the project through TolAnalReport.xsl into a temporary HTML page and opens it in
        /// Internet Explorer. The page is not removed here; MainForm_FormClosing deletes the __temp
        /// files on exit.
        /// </summary>
        private void tmiProjectReport_Click(object sender, System.EventArgs e) {
			XmlDocument document            = TLXmlUtil.getDefaultDoc();
			document.AppendChild( composer.ToXML( document, true ) );
			String styleSheetTargetFilePath= Application.StartupPath + "\\" + "TolAnalReport.xsl";
			// A name such as __tempKQZTRMA.html in the user application data folder. The seven
			// random capital letters keep separate reports apart.
			String publishHtmlPath	= Application.UserAppDataPath + "\\__temp" + randomString(7, false) + ".html";
			TLXmlUtil.Xml2Html( document, styleSheetTargetFilePath, publishHtmlPath );
			System.Diagnostics.Process targetProc	= new System.Diagnostics.Process();
			targetProc.StartInfo.FileName			= "iexplore.exe";
			targetProc.StartInfo.Arguments			= "\"" + publishHtmlPath + "\"";
			targetProc.Start();
			// Dispose releases only this Process object, and the started browser keeps running.
			targetProc.Dispose();
        }

		/// <summary>
		/// Builds size random letters from A to Z, lower-cased on request. For NextDouble() = 0.5
		/// the code is floor(13 + 65) = 78, which is N.
		/// </summary>
		private string randomString(int size, bool lowerCase) {
			StringBuilder builder = new StringBuilder();
			Random random         = new Random();
			for (int i = 0; i < size; i++) {
				// 26 letters in the alfabet, ascii + 65 for the capital letters
				char ch = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * random.NextDouble() + 65)));
				builder.Append(ch);
			}
			if (lowerCase)
				return builder.ToString().ToLower();
 
			return builder.ToString();
		}

        /// <summary>
        /// Flips its own check mark, stores the new state in the registry's view protocol and
        /// refreshes only the data list through tcAllDataAdjust.
        /// </summary>
        private void tmiListTLOSLData_Click(object sender, System.EventArgs e)
        {
            tmiListTLOSLData.Checked            = !tmiListTLOSLData.Checked;
            registry.viewProtocol.showData      = tmiListTLOSLData.Checked;
            composerUC.tcAllDataAdjust();
        }

        /// <summary>
        /// Each graph toggle stores its flag, then setGraphViewProtocol passes the flags to the
        /// graph before redrawGraph draws it.
        /// </summary>
        private void tmiPlotEachTrapGraph_Click(object sender, System.EventArgs e)
        {
            tmiPlotEachTrapGraph.Checked        = !tmiPlotEachTrapGraph.Checked;
            registry.viewProtocol.showEachTrapGraph = tmiPlotEachTrapGraph.Checked;
            composerUC.setGraphViewProtocol();
            composerUC.redrawGraph();
        }

        private void tmiPlotTheoreticalTLOSLGraph_Click(object sender, System.EventArgs e)
        {
            tmiPlotTheoreticalTLOSLGraph.Checked = !tmiPlotTheoreticalTLOSLGraph.Checked;
            registry.viewProtocol.showSumGraph  = tmiPlotTheoreticalTLOSLGraph.Checked;
            composerUC.setGraphViewProtocol();
            composerUC.redrawGraph();
        }

        private void tmiPlotTempStimLightGraph_Click(object sender, System.EventArgs e)
        {
            tmiPlotTempStimLightGraph.Checked   = !tmiPlotTempStimLightGraph.Checked;
            registry.viewProtocol.showTempGraph = tmiPlotTempStimLightGraph.Checked;
            composerUC.setGraphViewProtocol();
            composerUC.redrawGraph();
        }

        /// <summary>
        /// Runs the interactive fit on the current project with the registry's optimisation
        /// settings. Any result other than Cancel marks the project modified, and the display is
        /// redrawn either way.
        /// </summary>
        private void tmiDeconvolution_Click(object sender, System.EventArgs e) {
            OptimaDialog optimaDialog = new OptimaDialog(composer, registry.optimaProtocol);
            if ( optimaDialog.ShowDialog() != DialogResult.Cancel) {
                composer.isModified = true;
            }
            composerUC.redrawAll();
        }

        /// <summary>
        /// Batch fit: each selected project is loaded, fitted without user input and written back
        /// over its own file.
        /// </summary>
        private void tmiMultipleAnalysis_Click(object sender, System.EventArgs e) {
            bool doContinue = confirmProjectSave();
            if ( !doContinue ) return;
            openFileDialog.Title            = "Open TL Anal Project Files (Multiple)";
            openFileDialog.Filter           = "TL Project Files|*.tlp";
            openFileDialog.FilterIndex      = 1;
            // Multiselect lets several .tlp files be picked at once, and FileNames then holds all
            // of them.
            openFileDialog.Multiselect      = true;
            if (openFileDialog.ShowDialog() == DialogResult.OK) {
                string[] filenameArray = openFileDialog.FileNames;
                for ( int fileIndex = 0; fileIndex < filenameArray.Length; fileIndex++ ) {
                    // A file that cannot be read is skipped, so it is not overwritten below.
                    if ( !loadProjectFile(filenameArray[fileIndex]) ) continue;
                    // Each file gets its own dialog, titled with its position, for example
                    // [2/5]run2.tlp.
                    OptimaDialog localOptimaDialog = new OptimaDialog( composer, registry.optimaProtocol );
                    localOptimaDialog.Text      = "[" + (fileIndex+1) + "/" + filenameArray.Length + "]" + (new FileInfo(filenameArray[fileIndex])).Name;
                    localOptimaDialog.Show();
                    // Shown but disabled, so it is displayed while AutoIterate runs and takes no
                    // input.
                    localOptimaDialog.Enabled   = false;
                    localOptimaDialog.AutoIterate();
                    // save file
                    XmlDocument document        = TLXmlUtil.getDefaultDoc();
                    document.AppendChild( composer.ToXML(document, false) );
                    // The fitted project replaces the loaded file. isModified is not cleared here,
                    // but the next loadProjectFile clears it.
                    document.Save(filenameArray[fileIndex]);
                } // for
            }
        }

        /// <summary>
        /// Trap creation is handled by composerUC. adjustForm enables this item only when a data
        /// set exists.
        /// </summary>
        private void tmiAddTrap_Click(object sender, EventArgs e)
        {
            composerUC.addTrapDialog();
        }

        private void tmiTLOSLdata_Click(object sender, EventArgs e)
        {
            editOption(0);
        }

        private void tmiFittingStrategy_Click(object sender, EventArgs e)
        {
            editOption(1);
        }

        private void tmiViewOption_Click(object sender, EventArgs e)
        {
            editOption(2);
        }
        #region About Dialog
        /// <summary>
        /// Shows the About box modally and disposes it once it closes.
        /// </summary>
        private void tmiAbout_Click(object sender, EventArgs e)
        {
            AboutDialog aboutDialog = new AboutDialog();
            aboutDialog.ShowDialog();
            aboutDialog.Dispose();
            aboutDialog = null;
        }

        #endregion

        #region Auto Generate
        /// <summary>
        /// Hidden batch routine. For 19 alpha values it simulates an OSL curve from one FI_sca OTOR
        /// trap, fits it with GA2, GA, MOK and GOK, saves each fit as a .tlp project, and writes a
        /// log, a summary, per-model result tables and an _ERR.csv comparing the fitted curves.
        /// Every file goes to the folder of the latest project file.
        /// </summary>
        private void tmiAutoGenerate_Click( object sender, System.EventArgs e ) {
            // n0 builds the exposure, derives m0 and is the start value of every fit.
            double n0          = 1e9;
            Exposure exposure  = new Exposure(1);
            exposure.n0List[0] = new Parameter(n0 );

			TlOslData.OTOR trueOTOR  = new OTOR( OTORKineticModel.FI_sca );
            trueOTOR.param[0].val    = 1.3; // E
            trueOTOR.param[1].val    = 1e+12; // s
            trueOTOR.param[2].val    = 0.001; // sigma
            trueOTOR.param[3].val    = 0.1; // R
            trueOTOR.param[4].val    = 1e+10; // N
            trueOTOR.param[5].val    = 1e-7; // Am
            double alpha = 0.75;
            // With alpha 0.75, m0 = 1e9 / 0.75 ≈ 1.33e9. The loop below overwrites it for each
            // alpha.
            trueOTOR.param[6].val    = n0 / alpha; // m0 (m0 = n0/alpha)
            trueOTOR.param[7].val    = 1.0; // mc0

			// The temperature and stimulation-light histories are built once and reused for every
			// alpha value.
			DataFactory dataFactory       = new DataFactory(new Instrument());
			TempData tempData             = dataFactory.makeTempData_LM(300, 300, 0);
			StimLightData stimLightData   = dataFactory.makeStimLightData_LM(500, 0.1);
            string tag            = "";
            string alphaTag       = "";
            string eTag           = "";
            string rTag           = "";
            string sTag           = "";
            // The log and the summary are deleted up front because they are opened in append mode
            // later. A missing file is ignored.
            string logFileName    = Path.Combine(Path.GetDirectoryName(registry.baseFileName.latestProjectFileName), "AnalysisLog.txt");
            try { File.Delete(logFileName); } catch ( Exception ) {}
            string logSumFileName    = Path.Combine(Path.GetDirectoryName(registry.baseFileName.latestProjectFileName), "AnalysisSum.txt");
            try { File.Delete(logSumFileName); } catch ( Exception ) {}
            string resultGA2FileName    = Path.Combine(Path.GetDirectoryName(registry.baseFileName.latestProjectFileName), "GA2Result.txt");
            string resultGAFileName     = Path.Combine(Path.GetDirectoryName(registry.baseFileName.latestProjectFileName), "GAResult.txt");
            string resultMOKFileName    = Path.Combine(Path.GetDirectoryName(registry.baseFileName.latestProjectFileName), "MOKResult.txt");
            string resultGOKFileName    = Path.Combine(Path.GetDirectoryName(registry.baseFileName.latestProjectFileName), "GOKResult.txt");
            string result1OKFileName    = Path.Combine(Path.GetDirectoryName(registry.baseFileName.latestProjectFileName), "1OKResult.txt");
            string result2OKFileName    = Path.Combine(Path.GetDirectoryName(registry.baseFileName.latestProjectFileName), "2OKResult.txt");
            // Each result table is recreated holding only its header line, and rows are appended
            // per fit. The left half of the header names the generating parameters and the right
            // half the fitted ones.
            StreamWriter headerGA2Writer = new StreamWriter(resultGA2FileName, false);
            headerGA2Writer.WriteLine("no\tsigma\tR\tN\tAm\tm0\talpha\tnc0\t\t" +
                              "no\tsigma\tR\tN\talpha\tFOM(%)");
            headerGA2Writer.Close();
            StreamWriter headerGAWriter = new StreamWriter(resultGAFileName, false);
            headerGAWriter.WriteLine("no\tsigma\tR\tN\tAm\tm0\talpha\tnc0\t\t" +
                              "no\tsigma\tR\tN\tFOM(%)");
            headerGAWriter.Close();
            StreamWriter headerMOKWriter = new StreamWriter(resultMOKFileName, false);
            headerMOKWriter.WriteLine("no\tsigma\tR\tN\tAm\tm0\talpha\tnc0\t\t" +
                              "no\tsigma\talpha\tFOM(%)");
            headerMOKWriter.Close();
            StreamWriter headerGOKWriter = new StreamWriter(resultGOKFileName, false);
            headerGOKWriter.WriteLine("no\tsigmaR\tN\tAm\tm0\talpha\tnc0\t\t" +
                              "no\tsigma\tb\tFOM(%)");
            headerGOKWriter.Close();
            StreamWriter header1OKWriter = new StreamWriter(result1OKFileName, false);
            header1OKWriter.WriteLine("no\tsigma\tR\tN\tAm\tm0\talpha\tnc0\t\t" +
                              "no\tsigma\talpha\tFOM(%)");
            header1OKWriter.Close();
            StreamWriter header2OKWriter = new StreamWriter(result2OKFileName, false);
            header2OKWriter.WriteLine("no\tsigmaR\tN\tAm\tm0\talpha\tnc0\t\t" +
                              "no\tsigma\tb\tFOM(%)");
            header2OKWriter.Close();
        
            // alpha versus sigma
            for ( int alphaIndex = 2; alphaIndex <= 20; alphaIndex++ ) {
                // alphaIndex 2 to 20 gives alpha 0.10 to 1.00 in steps of 0.05. For alphaIndex 4,
                // alpha = 0.2 and m0 = 1e9 / 0.2 = 5e9.
                double alphaValue = alphaIndex * 0.05;
                trueOTOR.param[6].val = n0 / alphaValue;
                // The tag writes alpha times 100 as three digits: alphaIndex 2 gives _a010, 15
                // gives _a075 and 20 gives _a100.
                if ( alphaIndex < 2 ) alphaTag = "_a00"  + (alphaIndex * 5);
                else {
                    if ( alphaIndex < 20 ) alphaTag = "_a0" + (alphaIndex * 5);
                    else alphaTag = "_a100";
                }
                // eTag, rTag and sTag stay empty in this routine, so tags read like AlphaVar_a050.
                tag       = "AlphaVar" + eTag + rTag + sTag + alphaTag;
                // Readable list of the generating parameters. alpha is recomputed as n0 / m0 from
                // the stored m0.
                string conditionText = "n0 = " + String.Format("{0:E}",n0) + ", " +
                                  "sigma = " + String.Format("{0:G}", trueOTOR.param[2].val) + ", " + 
                                  "R = " + String.Format("{0:G}", trueOTOR.param[3].val) + ", " +
                                  "N = " + String.Format("{0:E}", trueOTOR.param[4].val) + ", " +
                                  "Am = " + String.Format("{0:E}", trueOTOR.param[5].val) + ", " +
                                  "m0 = " + String.Format("{0:E}", trueOTOR.param[6].val) + ", " +
                                  "alpha = " + String.Format("{0:G}", n0 / trueOTOR.param[6].val) + ", " +
                                  "mc0 = " + String.Format("{0:E}", trueOTOR.param[7].val);
                // simulated data
                string filename       = tag + ".dat";
                string filePath       = Path.Combine(Path.GetDirectoryName(registry.baseFileName.latestProjectFileName), filename);
                // Writes the simulated curve to the .dat file, which is then read back through the
                // normal text reader.
                dataFactory.makeOSLdata(filePath, trueOTOR, exposure, stimLightData);
                bool isDefinedBeta    = true;
                bool isCase3          = true;
                bool isDefinedTemp    = true;
				// The TempProtocol is built from tempData's beta and from its temperatures at time
				// 0 and at the measure time.
				GlowData glowData     = TLFileUtil.readTxtTLDataFile(
									new Exposure(),
									filePath,
									new TempProtocol(true, tempData.getBeta(), true,
									tempData.getTemp(0), tempData.getTemp(tempData.getMeasureTime())),
			                        out isDefinedBeta, out isCase3, isDefinedTemp);
                glowData.Tag          = conditionText;
                // The log and summary writers are opened in append mode for each alpha value and
                // closed at the end of that iteration.
                StreamWriter writer   = new StreamWriter(logFileName, true);
                writer.WriteLine(filePath + " : " + conditionText);
                StreamWriter sumWriter  = new StreamWriter(logSumFileName, true);
                // Starts this alpha's summary row. The fit cases below append GA2's param[5],
                // MOK's param[3] and GOK's param[3], so a row reads 0.1, <GA2>, <MOK>, <GOK>.
                sumWriter.Write(alphaValue);

				// Seven rows per kept sample: 0 time, 1 stimulation light, 2 simulated intensity,
				// and 3 to 6 the fitted curves of methods 0 to 3. There are half as many columns
				// as samples.
				double[,] dataList    = new double[7, glowData.mTimeArray.Length/2];
				for ( int sampleIndex = 0; sampleIndex < glowData.mTimeArray.Length/2; sampleIndex++) {
					// sampleIndex*2 reads the even samples only. Time, light and intensity stay
					// aligned because all three use the same index.
					dataList[0, sampleIndex] = glowData.mTimeArray[sampleIndex*2];
					dataList[1, sampleIndex] = stimLightData.getStimLight(dataList[0, sampleIndex]);
					dataList[2, sampleIndex] = glowData.TLintensityArray[sampleIndex*2];
				}

				// get maximum intensity
				double maxValue       = double.MinValue;
				// The maximum is taken over all samples, not only the even ones kept in dataList,
				// and every percentage in the _ERR file is relative to it.
				for ( int sampleIndex = 0; sampleIndex < glowData.TLintensityArray.Length; sampleIndex++ ) {
					maxValue = Math.Max(maxValue, glowData.TLintensityArray[sampleIndex]);
				}

				// Four fits per data file, methodIndex 0 to 3: GA2, GA, MOK and GOK.
				for ( int methodIndex = 0; methodIndex < 4; methodIndex++) {
					// Clearing the flag first keeps tmiNew_Click from showing the save prompt, so
					// the batch runs without stopping.
					composer.isModified               = false;
					// Each model starts from a fresh project that holds only this data file.
					tmiNew_Click(this, new EventArgs());
					// read File
					glowData           = TLFileUtil.readTxtTLDataFile(
									new Exposure(),
									filePath,
									new TempProtocol(true, tempData.getBeta(), true,
									tempData.getTemp(0), tempData.getTemp(tempData.getMeasureTime())),
			                        out isDefinedBeta, out isCase3, isDefinedTemp);
					glowData.Tag        = conditionText;
					composer.addData( glowData );
					composerUC.allAdjust();
					adjustForm();

					OTOR newOTOR    = new OTOR();

					string otherMessage = "Generation Condition (by FI) : " + conditionText;
					string modelMessage = "";
					// f is alpha = n0 / m0 clamped to [0.01, 0.99]. Alpha 1.0 gives 0.99 and alpha
					// 0.1 gives 0.1.
					double f            = Math.Max(0.01, Math.Min(0.99, n0 / trueOTOR.param[6].val));
					// Seeds the new OTOR with generating values, in the slots each model uses. GA2
					// also takes f in param[5], MOK takes f in param[3], and GOK takes f + 1 in
					// param[3], for example 1.1 for alpha 0.1.
					switch( methodIndex ) {
						case 0 :
							modelMessage  = tag + "_GA2.tlp";
							newOTOR       = new OTOR( OTORKineticModel.GA2 );
							newOTOR.param[2].val  = trueOTOR.param[2].val;
							newOTOR.param[3].val  = trueOTOR.param[3].val;
							newOTOR.param[4].val  = trueOTOR.param[4].val;
							newOTOR.param[5].val  = f;
							otherMessage += ". Deconvoluted By GA2 method";
						break;
						case 1 :
							modelMessage  = tag + "_GA.tlp";
							newOTOR       = new OTOR( OTORKineticModel.GA );
							newOTOR.param[2].val  = trueOTOR.param[2].val;
							newOTOR.param[3].val  = trueOTOR.param[3].val;
							newOTOR.param[4].val  = trueOTOR.param[4].val;
							otherMessage += ". Deconvoluted By GA method";
						break;
						case 2 :
							modelMessage  = tag + "_MOK.tlp";
							newOTOR       = new OTOR( OTORKineticModel.MOK );
							newOTOR.param[2].val  = trueOTOR.param[2].val;
							newOTOR.param[3].val  = f;
							otherMessage += ". Deconvoluted By MOK method";
						break;
						case 3 :
							modelMessage  = tag + "_GOK.tlp";
							newOTOR       = new OTOR( OTORKineticModel.GOK );
							newOTOR.param[2].val  = trueOTOR.param[2].val;
							newOTOR.param[3].val  = f + 1;
							otherMessage += ". Deconvoluted By GOK method";
						break;
						case 4 :
							modelMessage  = tag + "_1OK.tlp";
							newOTOR       = new OTOR( OTORKineticModel.OK1 );
							newOTOR.param[2].val  = trueOTOR.param[2].val;
							otherMessage += ". Deconvoluted By 1OK method";
						break;
						case 5 :
							modelMessage  = tag + "_2OK.tlp";
							newOTOR       = new OTOR( OTORKineticModel.OK2 );
							newOTOR.param[2].val  = trueOTOR.param[2].val / (trueOTOR.param[3].val * trueOTOR.param[4].val);
							otherMessage += ". Deconvoluted By 2OK method";
						break;
					} // switch
					// Holds the starting n0 for the added OTOR: one entry for the single exposure.
					ArrayList arrayList = new ArrayList();
					arrayList.Add( new Parameter( n0 ) );
					// resetUnknowns is called after the OTOR is added, so it sees the new trap.
					composer.addOTOR( 0, newOTOR, arrayList );
					composer.isModified   = true;
					composer.tag          = otherMessage;
					composer.resetUnknowns();
					composerUC.redrawAll();
					// analysis
					OptimaDialog optimaDialog = new OptimaDialog( composer, registry.optimaProtocol );
					optimaDialog.Text     = "Auto Generate & Auto Analysis";
					optimaDialog.Show();
					optimaDialog.Enabled  = false;
					// The fit runs in a disabled dialog, and the values below are read after
					// AutoIterate returns.
					optimaDialog.AutoIterate();
					// save file
					string projectFilePath = Path.Combine(Path.GetDirectoryName(registry.baseFileName.latestProjectFileName), modelMessage);
					XmlDocument document  = TLXmlUtil.getDefaultDoc();
					document.AppendChild( composer.ToXML(document, false) );
					// Each fit is saved as its own project, for example AlphaVar_a050_GA2.tlp.
					document.Save( projectFilePath );

					writer.WriteLine( projectFilePath );
					writer.WriteLine("Result of Deconvolution");
					// The log gets the FOM, the fitted n0 and the OTOR's text form.
					double fomValue       = composer.getFOMvalue();
					writer.WriteLine("% FOM = " + fomValue);
					// The fitted n0 may differ from the 1e9 used to generate the data.
					double fittedN0       = composer.exposureList[0].n0List[0].val;
					writer.WriteLine("n0 = " + fittedN0);
					writer.WriteLine(newOTOR);

					// add more
					switch ( methodIndex ) {
						// GA contributes nothing to the summary row.
						case 0 :
							sumWriter.Write(", " + newOTOR.param[5].val);
						break;
						case 1 :
						break;
						case 2 :
							sumWriter.Write(", " + newOTOR.param[3].val);
						break;
						case 3 :
							// GOK, the last model, ends the summary line.
							sumWriter.WriteLine(", " + newOTOR.param[3].val);
						break;
						case 4 :
						break;
						case 5 :
						break;
					}

					// The left half of each result row lists the generating parameters. The right
					// half, fittedParamText, lists the fitted ones. A tab pair separates them,
					// matching the header.
					string trueParamText = String.Format("{0:E}\t{1:E}\t{2:G}\t{3:E}\t{4:E}\t{5:E}\t{6:G}\t{7:E}\t\t",
						n0, trueOTOR.param[2].val, trueOTOR.param[3].val, trueOTOR.param[4].val,
						trueOTOR.param[5].val, trueOTOR.param[6].val, n0 / trueOTOR.param[6].val, trueOTOR.param[7].val );
					// Each model appends one row to its own table: the generating parameters, then
					// the fitted n0, the model's fitted parameters, the FOM and the project file
					// name.
					string fittedParamText = "";
					switch( methodIndex ) {
						case 0 : 
							StreamWriter rowGA2Writer = new StreamWriter(resultGA2FileName, true);
							fittedParamText = String.Format(
								"{0:E}\t{1:E}\t{2:G}\t{3:E}\t{4:G}\t{5:G}\t{6}",
								fittedN0, newOTOR.param[2].val, newOTOR.param[3].val, newOTOR.param[4].val,
								newOTOR.param[5].val, fomValue, modelMessage );
							rowGA2Writer.WriteLine( trueParamText + fittedParamText );
							rowGA2Writer.Close();
						break;
						case 1 : 
							StreamWriter rowGAWriter = new StreamWriter(resultGAFileName, true);
							fittedParamText = String.Format(
								"{0:E}\t{1:E}\t{2:G}\t{3:E}\t{4:G}\t{5}",
								fittedN0, newOTOR.param[2].val, newOTOR.param[3].val, newOTOR.param[4].val,
								fomValue, modelMessage );
							rowGAWriter.WriteLine( trueParamText + fittedParamText );
							rowGAWriter.Close();
						break;
						case 2 :
							StreamWriter rowMOKWriter = new StreamWriter(resultMOKFileName, true);
							fittedParamText = String.Format(
								"{0:E}\t{1:E}\t{2:G}\t{3:G}\t{4}",
								fittedN0, newOTOR.param[2].val, newOTOR.param[3].val,
								fomValue, modelMessage );
							rowMOKWriter.WriteLine( trueParamText + fittedParamText );
							rowMOKWriter.Close();
						break;
						case 3 :
							StreamWriter rowGOKWriter = new StreamWriter(resultGOKFileName, true);
							fittedParamText = String.Format(
								"{0:E}\t{1:E}\t{2:G}\t{3:G}\t{4}",
								fittedN0, newOTOR.param[2].val, newOTOR.param[3].val,
								fomValue, modelMessage );
							rowGOKWriter.WriteLine( trueParamText + fittedParamText );
							rowGOKWriter.Close();
						break;
						case 4 :
							StreamWriter row1OKWriter = new StreamWriter(result1OKFileName, true);
							fittedParamText = String.Format(
								"{0:E}\t{1:E}\t{2:G}\t{3}",
								fittedN0, newOTOR.param[2].val,
								fomValue, modelMessage );
							row1OKWriter.WriteLine( trueParamText + fittedParamText );
							row1OKWriter.Close();
						break;
						case 5 :
							StreamWriter row2OKWriter = new StreamWriter(result2OKFileName, true);
							fittedParamText = String.Format(
								"{0:E}\t{1:E}\t{2:G}\t{3}",
								fittedN0, newOTOR.param[2].val,
								fomValue, modelMessage );
							row2OKWriter.WriteLine( trueParamText + fittedParamText );
							row2OKWriter.Close();
						break;
					}

					// Evaluates the fitted curve of data set 0 at each kept time and stores it in
					// row methodIndex + 3, beside the simulated intensity in row 2.
					for ( int sampleIndex = 0; sampleIndex < glowData.mTimeArray.Length/2; sampleIndex++) {
						dataList[methodIndex+3, sampleIndex] = composer.treatmentList[0].getTLValue(dataList[0, sampleIndex]);
					}
				} // methodIndex

				// error data file
				String errFilename        = tag + "_ERR.csv";
				String errFilePath        = Path.Combine(Path.GetDirectoryName(registry.baseFileName.latestProjectFileName), errFilename);
				// One CSV line per kept sample, in three blocks separated by empty cells. The
				// blocks are the seven raw rows, rows 2 to 6 as a percentage of maxValue, and each
				// row's difference from the simulated intensity as a percentage of maxValue.
				StreamWriter errWriter    = new StreamWriter( errFilePath, false );
				for ( int sampleIndex = 0; sampleIndex < glowData.mTimeArray.Length/2; sampleIndex++) {
					for ( int rowIndex = 0; rowIndex < dataList.GetLength(0); rowIndex++ ) {
						errWriter.Write( String.Format("{0:G},", dataList[rowIndex, sampleIndex]) );
					}
					errWriter.Write(", , ,");
					for ( int rowIndex = 2; rowIndex < dataList.GetLength(0); rowIndex++ ) {
						// Example: an intensity of 500 with a maxValue of 2000 is written as 25.
						errWriter.Write( String.Format("{0:G},", dataList[rowIndex, sampleIndex] / maxValue * 100 ) );
					}
					errWriter.Write(", , ,");
					for ( int rowIndex = 2; rowIndex < dataList.GetLength(0); rowIndex++ ) {
						// Row 2 minus row k. For k = 2 this is zero; for the fitted rows it is
						// data minus model.
						errWriter.Write( String.Format("{0:G},", (dataList[2, sampleIndex]-dataList[rowIndex, sampleIndex]) / maxValue * 100 ) );
					}
					errWriter.WriteLine();
				} // out for
				// Also closes this alpha's log and summary writers.
				errWriter.Close();
				writer.Close();
				sumWriter.Close();
            }
        }

		/// <summary>
		/// Hidden, disabled variant of the batch. It builds each curve from an OTORPeak and writes
		/// the .dat file itself. E and s come from single-pass loops, R takes four values and alpha
		/// twenty, so 80 files are generated and each one is fitted with GA2, GA, MOK and GOK.
		/// </summary>
		private void tmiAutoGenerate2_Click(object sender, System.EventArgs e) {
            // A Parameter, so it can seed the fit's n0 list, while n0.val feeds the arithmetic.
            Parameter n0          = new Parameter(1e9);
            OTOR trueOTOR        = new OTOR( OTORKineticModel.FI_sca );
            // One temperature history shared by every generated file.
            TempData tempData     = new TempData( 5.0, 300.0, 60.0 );
            // The peak object is created once and refreshed by adjustPeakFtn whenever the trap
            // parameters change below.
            OTORPeak peak         = trueOTOR.createPeakFtn( n0.val, 1.0, tempData, null );
            // Set after the peak is created. adjustPeakFtn runs before any curve is sampled.
            trueOTOR.param[4].val = 1e+10; // N
            trueOTOR.param[5].val = 1e-7; // Am
            trueOTOR.param[7].val = 0.0001; // mc0

            string tag            = "";
            string alphaTag       = "";
            string eTag           = "";
            string rTag           = "";
            string sTag           = "";
            // Only the log is deleted here. The four result tables are recreated with their
            // headers next.
            string logFileName    = Path.Combine(Path.GetDirectoryName(registry.baseFileName.latestProjectFileName), "AnalysisLog.txt");
            try { File.Delete(logFileName); } catch ( Exception ) {}
            string resultGA2FileName    = Path.Combine(Path.GetDirectoryName(registry.baseFileName.latestProjectFileName), "GA2Result.txt");
            string resultGAFileName     = Path.Combine(Path.GetDirectoryName(registry.baseFileName.latestProjectFileName), "GAResult.txt");
            string resultMOKFileName    = Path.Combine(Path.GetDirectoryName(registry.baseFileName.latestProjectFileName), "MOKResult.txt");
            string resultGOKFileName    = Path.Combine(Path.GetDirectoryName(registry.baseFileName.latestProjectFileName), "GOKResult.txt");
            StreamWriter headerGA2Writer = new StreamWriter(resultGA2FileName, false);
            headerGA2Writer.WriteLine("no\tsigma\tR\tN\tAm\tm0\talpha\tnc0\t\t" +
                              "no\tsigma\tR\tN\talpha\tFOM(%)");
            headerGA2Writer.Close();
            StreamWriter headerGAWriter = new StreamWriter(resultGAFileName, false);
            headerGAWriter.WriteLine("no\tsigma\tR\tN\tAm\tm0\talpha\tnc0\t\t" +
                              "no\tsigma\tR\tN\tFOM(%)");
            headerGAWriter.Close();
            StreamWriter headerMOKWriter = new StreamWriter(resultMOKFileName, false);
            headerMOKWriter.WriteLine("no\tsigma\tR\tN\tAm\tm0\talpha\tnc0\t\t" +
                              "no\tsigma\talpha\tFOM(%)");
            headerMOKWriter.Close();
            StreamWriter headerGOKWriter = new StreamWriter(resultGOKFileName, false);
            headerGOKWriter.WriteLine("no\tsigmaR\tN\tAm\tm0\talpha\tnc0\t\t" +
                              "no\tsigma\tb\tFOM(%)");
            headerGOKWriter.Close();
        
            // Runs once, with trapIndex 1: E = 1.3 and the tag _E13.
            for ( int trapIndex = 1; trapIndex < 2; trapIndex++ ) {
                switch( trapIndex ) {
                    case 0 :
                        trueOTOR.param[0].val = 1.0; // E
                        eTag                  = "_E10";
                    break;
                    case 1 :
                        trueOTOR.param[0].val = 1.3; // E
                        eTag                  = "_E13";
                    break;
                    case 2 :
                        trueOTOR.param[0].val = 1.6; // E
                        eTag                  = "_E16";
                    break;
                }
                // Runs once, with sIndex 1: s = 1e14 and the tag _s14.
                for ( int sIndex = 1; sIndex < 2; sIndex++ ) {
                    switch ( sIndex ) {
                         case 0 :
                            trueOTOR.param[1].val = 1e+12; // s
                            sTag  = "_s12";
                        break;
                         case 1 :
                            trueOTOR.param[1].val = 1e+14; // s
                            sTag  = "_s14";
                        break;
                         case 2 :
                            trueOTOR.param[1].val = 1e+16; // s
                            sTag  = "_s16";
                        break;
                    }
                // R steps through 1, 0.1, 0.01 and 0.001, tagged _R1 to _R4.
                for ( int RIndex = 0; RIndex < 4; RIndex++ ) {
                    switch( RIndex ) {
                        case 0 : 
                            trueOTOR.param[3].val = 1.0; // R
                            rTag       = "_R1";
                        break;
                        case 1 : 
                            trueOTOR.param[3].val = 0.1; // R
                            rTag       = "_R2";
                        break;
                        case 2 : 
                            trueOTOR.param[3].val = 0.01; // R
                            rTag       = "_R3";
                        break;
                        case 3 : 
                            trueOTOR.param[3].val = 0.001; // R
                            rTag       = "_R4";
                        break;
                    }
                // alpha versus sigma
                for ( int alphaIndex = 1; alphaIndex <= 20; alphaIndex++ ) {
                    // alphaIndex 1 to 20 gives alpha 0.05 to 1.00. alphaIndex 1 gives m0 = 1e9 /
                    // 0.05 = 2e10.
                    trueOTOR.param[6].val   = n0.val / (alphaIndex * 0.05);
                    // alphaIndex 1 gives _a005, 10 gives _a050 and 20 gives _a100.
                    if ( alphaIndex < 2 ) alphaTag = "_a00"  + (alphaIndex * 5);
                    else {
                        if ( alphaIndex < 20 ) alphaTag = "_a0" + (alphaIndex * 5);
                        else alphaTag = "_a100";
                    }
                    // For R = 0.1 and alpha 0.5 the tag is AlphaVar_E13_s14_R2_a050.
                    tag       = "AlphaVar" + eTag + sTag + rTag + alphaTag;
                    // The peak must take the new m0 and R before peak.getValue is sampled below.
                    trueOTOR.adjustPeakFtn( peak, n0.val, 1.0 );
                    string conditionText = "n0 = " + String.Format("{0:E}",n0.val) + ", " +
                                      "E = " + String.Format("{0:G}", trueOTOR.param[0].val) + ", " +
                                      "s = " + String.Format("{0:E}", trueOTOR.param[1].val) + ", " +
                                      "R = " + String.Format("{0:G}", trueOTOR.param[3].val) + ", " +
                                      "N = " + String.Format("{0:E}", trueOTOR.param[4].val) + ", " +
                                      "Am = " + String.Format("{0:E}", trueOTOR.param[5].val) + ", " +
                                      "m0 = " + String.Format("{0:E}", trueOTOR.param[6].val) + ", " +
                                      "alpha = " + String.Format("{0:G}", n0.val / trueOTOR.param[6].val) + ", " +
                                      "mc0 = " + String.Format("{0:E}", trueOTOR.param[7].val) + "";
                    // simulated data
                    String filename       = tag + ".dat";
                    String filePath       = Path.Combine(Path.GetDirectoryName(registry.baseFileName.latestProjectFileName), filename);
                    // Same layout as text format 2 in tmiAddGlowData_Click's help: beta on the
                    // first line, then temperature and intensity on each line.
                    StreamWriter writer   = new StreamWriter(filePath, false);
                    writer.WriteLine( "" + tempData.getBeta() );
                    // Samples every 0.2 time units from 0 while time stays below the measure time,
                    // so the end point itself is not written.
                    for ( double time = 0.0; time < tempData.getMeasureTime(); time += 0.2 ) {
                        double tmpTemp    = tempData.getTemp(time);
                        double value      = peak.getValue(time);
                        writer.WriteLine("" + tmpTemp + "   " + value);
                    }
                    writer.Close();
                    // Opened in append mode for this file's four fits and closed after them.
                    StreamWriter logWriter  = new StreamWriter(logFileName, true);
                    logWriter.WriteLine(filePath + " : " + conditionText);

                    for ( int methodIndex = 0; methodIndex < 4; methodIndex++) {
                    // Cleared so that tmiNew_Click starts the fresh project without a save prompt.
                    composer.isModified               = false;
                    tmiNew_Click(this, new EventArgs());
                    // read File
                    bool isDefinedBeta    = true;
                    bool isCase3          = true;
                    bool isDefinedTemp    = true;
                    GlowData glowData     = TLFileUtil.readTxtTLDataFile(
                                       new Exposure(),
                                       filePath,
                                       new TempProtocol(true, tempData.getBeta(), true,
									   tempData.getTemp(0), tempData.getTemp(tempData.getMeasureTime())),
			                           out isDefinedBeta, out isCase3, isDefinedTemp);
                    glowData.Tag          = conditionText;
                    composer.addData( glowData );
                    composerUC.allAdjust();
                    adjustForm();

                    TlOslData.OTOR newOTOR    = new TlOslData.OTOR();

                    string otherMessage = "Generation Condition (by FI) : " + conditionText;
                    string modelMessage = "";
                    // f is n0/m0, which is alpha, clamped to [0.01, 0.99] as in Auto Generate.
                    double f = Math.Max(0.01, Math.Min(0.99, n0.val / trueOTOR.param[6].val));
                    switch( methodIndex ) {
                        case 0 :
                            modelMessage  = tag + "_GA2.tlp";
                            newOTOR       = new TlOslData.OTOR( OTORKineticModel.GA2 );
                            newOTOR.param[0].val  = trueOTOR.param[0].val;
                            newOTOR.param[1].val  = trueOTOR.param[1].val;
                            // Each model gets minVal of param[1] set to its lowerVal before
                            // fitting.
                            newOTOR.param[1].minVal = newOTOR.param[1].lowerVal;
                            newOTOR.param[2].val  = trueOTOR.param[2].val;
                            newOTOR.param[3].val  = trueOTOR.param[3].val;
                            // GA2 takes f in param[4], MOK f in param[2] and GOK f + 1 in
                            // param[2]. These slots differ from the first batch routine, which
                            // seeds no E or s.
                            newOTOR.param[4].val  = f;
                            otherMessage += ". Deconvoluted By GA2 method";
                        break;
                        case 1 :
                            modelMessage  = tag + "_GA.tlp";
                            newOTOR       = new TlOslData.OTOR( OTORKineticModel.GA );
                            newOTOR.param[0].val  = trueOTOR.param[0].val;
                            newOTOR.param[1].val  = trueOTOR.param[1].val;
                            newOTOR.param[1].minVal = newOTOR.param[1].lowerVal;
                            newOTOR.param[2].val  = trueOTOR.param[2].val;
                            newOTOR.param[3].val  = trueOTOR.param[3].val;
                            otherMessage += ". Deconvoluted By GA method";
                        break;
                        case 2 :
                            modelMessage  = tag + "_MOK.tlp";
                            newOTOR       = new TlOslData.OTOR( OTORKineticModel.MOK );
                            newOTOR.param[0].val  = trueOTOR.param[0].val;
                            newOTOR.param[1].val  = trueOTOR.param[1].val;
                            newOTOR.param[1].minVal = newOTOR.param[1].lowerVal;
                            newOTOR.param[2].val  = f;
                            otherMessage += ". Deconvoluted By MOK method";
                        break;
                        case 3 :
                            modelMessage  = tag + "_GOK.tlp";
                            newOTOR       = new TlOslData.OTOR( OTORKineticModel.GOK );
                            newOTOR.param[0].val  = trueOTOR.param[0].val;
                            newOTOR.param[1].val  = trueOTOR.param[1].val;
                            newOTOR.param[1].minVal = newOTOR.param[1].lowerVal;
                            newOTOR.param[2].val  = f + 1;
                            otherMessage += ". Deconvoluted By GOK method";
                        break;
                    } // switch
                    // Starting n0 for the single exposure, built from the n0 Parameter.
                    ArrayList arrayList       = new ArrayList();
                    arrayList.Add( new Parameter( n0 ) );
                    composer.addOTOR( 0, newOTOR, arrayList );
                    composer.isModified   = true;
                    composer.tag          = otherMessage;
                    composer.resetUnknowns();
                    composerUC.redrawAll();
                    // analysis
                    OptimaDialog optimaDialog = new OptimaDialog( composer, registry.optimaProtocol );
                    optimaDialog.Text     = "Auto Generate & Auto Analysis";
                    optimaDialog.Show();
                    optimaDialog.Enabled  = false;
                    // The fit runs in a disabled dialog, and the values below are read after
                    // AutoIterate returns.
                    optimaDialog.AutoIterate();
                    // save file
                    String projectFilePath = Path.Combine(Path.GetDirectoryName(registry.baseFileName.latestProjectFileName), modelMessage);
                    XmlDocument document  = TLXmlUtil.getDefaultDoc();
                    document.AppendChild( composer.ToXML(document, false) );
                    // Saved per fit, for example AlphaVar_E13_s14_R2_a050_GOK.tlp.
                    document.Save( projectFilePath );
                    logWriter.WriteLine( projectFilePath );
                    logWriter.WriteLine("Result of Deconvolution");
                    double fomValue       = composer.getFOMvalue();
                    logWriter.WriteLine("% FOM = " + fomValue);
                    double fittedN0       = composer.exposureList[0].n0List[0].val;
                    logWriter.WriteLine("n0 = " + fittedN0);
                    logWriter.WriteLine( newOTOR );

                    // trueParamFormat lays out the generating half of each result row. Its nine
                    // slots must match the nine arguments that follow.
                    String trueParamFormat = "{0:E}\t{1:G}\t{2:E}\t{3:G}\t{4:E}\t{5:E}\t{6:E}\t{7:G}\t{8:E}\t\t";
                    // The generating half lists n0, E, s, param[2], R, N, Am, alpha and m0, in
                    // that order.
                    String trueParamText = String.Format(
                        trueParamFormat,
                        n0.val, trueOTOR.param[0].val, trueOTOR.param[1].val,
                        trueOTOR.param[2].val, trueOTOR.param[3].val, trueOTOR.param[4].val,
                        trueOTOR.param[5].val, (n0.val / trueOTOR.param[6].val), trueOTOR.param[6].val );
                    String fittedParamText = "";
                    switch( methodIndex ) {
                        case 0 : 
                            StreamWriter rowGA2Writer = new StreamWriter(resultGA2FileName, true);
                             // The fitted half for GA2 lists n0, then the new OTOR's param[0] to
                             // param[4], the FOM and the project file name.
                             fittedParamText = String.Format(
                                "{0:E}\t{1:G}\t{2:E}\t{3:G}\t{4:E}\t{5:G}\t{6:G}\t{7}",
                                 fittedN0, newOTOR.param[0].val, newOTOR.param[1].val, newOTOR.param[2].val,
                                 newOTOR.param[3].val, newOTOR.param[4].val, fomValue, modelMessage );
                             rowGA2Writer.WriteLine( trueParamText + fittedParamText );
                            rowGA2Writer.Close();
                        break;
                        case 1 : 
                            StreamWriter rowGAWriter = new StreamWriter(resultGAFileName, true);
                             fittedParamText = String.Format(
                                 "{0:E}\t{1:G}\t{2:E}\t{3:G}\t{4:E}\t{5:G}\t{6}",
                                 fittedN0, newOTOR.param[0].val, newOTOR.param[1].val, newOTOR.param[2].val,
                                 newOTOR.param[3].val, fomValue, modelMessage );
                             rowGAWriter.WriteLine( trueParamText + fittedParamText );
                            rowGAWriter.Close();
                        break;
                        case 2 :
                            StreamWriter rowMOKWriter = new StreamWriter(resultMOKFileName, true);
                             fittedParamText = String.Format(
                                 "{0:E}\t{1:G}\t{2:E}\t{3:G}\t{4:G}\t{5}",
                                 fittedN0, newOTOR.param[0].val, newOTOR.param[1].val, newOTOR.param[2].val,
                                 fomValue, modelMessage );
                             rowMOKWriter.WriteLine( trueParamText + fittedParamText );
                            rowMOKWriter.Close();
                        break;
                        case 3 :
                            StreamWriter rowGOKWriter = new StreamWriter(resultGOKFileName, true);
                             fittedParamText = String.Format(
                                 "{0:E}\t{1:G}\t{2:E}\t{3:G}\t{4:G}\t{5}",
                                 fittedN0, newOTOR.param[0].val, newOTOR.param[1].val, newOTOR.param[2].val,
                                 fomValue, modelMessage );
                             rowGOKWriter.WriteLine( trueParamText + fittedParamText );
                            rowGOKWriter.Close();
                        break;
                    }
                    } // methodIndex
                    // Closed after the four fits of this alpha value.
                    logWriter.Close();
                }  // alphaIndex
                }  // RIndex
        }  // sIndex
        }  // trapIndex
        }
        #endregion
        #endregion

        /// <summary>
        /// Disposes the designer components when disposing is true, then lets Form release the
        /// window.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the designer layout: the menu tree, status strip, file dialogs and composerUC,
        /// with their events wired. Edit Trap, Remove Trap, Save Glow Data, Glow Data Information,
        /// Data Set Information and Recent Project get no Click handler here, because adjustForm
        /// fills their submenus at run time. Multiple Analysis and both Auto Generate items are
        /// hidden, and Auto Generate 2 is also disabled.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.msMainMenu = new System.Windows.Forms.MenuStrip();
            this.tmiFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiNew = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiOpenProject = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiSaveProject = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiSaveProjectAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tmiAddGlowData = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiSaveGlowData = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.tmiNewMaterial = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiOpenMaterial = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiSaveMaterial = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.tmiRecentProject = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.tmiExit = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiEditDataSet = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiEditGlowData = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiView = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiProjectReport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.tmiListTLOSLData = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiPlotGraph = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiPlotTheoreticalTLOSLGraph = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiPlotEachTrapGraph = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiPlotTempStimLightGraph = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiAnalysis = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiDeconvolution = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.tmiMultipleAnalysis = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.tmiAutoGenerate = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiAutoGenerate2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiMaterial = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiAddTrap = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiEditTrap = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiRemoveTrap = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.tmiLoadMaterialDB = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiOption = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiTLOSLdata = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiFittingStrategy = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiViewOption = new System.Windows.Forms.ToolStripMenuItem();
            this.tmlHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiHelpOnHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.tmiAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.stsStatus = new System.Windows.Forms.StatusStrip();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.composerUC = new TlOslUserCtrl.ComposerUC();
            this.msMainMenu.SuspendLayout();
            this.SuspendLayout();
            // msMainMenu
            this.msMainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiFile,
            this.tmiEdit,
            this.tmiView,
            this.tmiAnalysis,
            this.tmiMaterial,
            this.tmiOption,
            this.tmlHelp});
            this.msMainMenu.Location = new System.Drawing.Point(0, 0);
            this.msMainMenu.Name = "msMainMenu";
            this.msMainMenu.Size = new System.Drawing.Size(852, 24);
            this.msMainMenu.TabIndex = 0;
            this.msMainMenu.Text = "menuStrip1";
            // tmiFile
            this.tmiFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiNew,
            this.tmiOpenProject,
            this.tmiSaveProject,
            this.tmiSaveProjectAs,
            this.toolStripMenuItem1,
            this.tmiAddGlowData,
            this.tmiSaveGlowData,
            this.toolStripMenuItem2,
            this.tmiNewMaterial,
            this.tmiOpenMaterial,
            this.tmiSaveMaterial,
            this.toolStripMenuItem3,
            this.tmiRecentProject,
            this.toolStripMenuItem4,
            this.tmiExit});
            this.tmiFile.Name = "tmiFile";
            this.tmiFile.Size = new System.Drawing.Size(37, 20);
            this.tmiFile.Text = "&File";
            // tmiNew
            this.tmiNew.Name = "tmiNew";
            this.tmiNew.Size = new System.Drawing.Size(168, 22);
            this.tmiNew.Text = "&New";
            this.tmiNew.Click += new System.EventHandler(this.tmiNew_Click);
            // tmiOpenProject
            this.tmiOpenProject.Name = "tmiOpenProject";
            this.tmiOpenProject.Size = new System.Drawing.Size(168, 22);
            this.tmiOpenProject.Text = "&Open Project...";
            this.tmiOpenProject.Click += new System.EventHandler(this.tmiOpenProject_Click);
            // tmiSaveProject
            this.tmiSaveProject.Name = "tmiSaveProject";
            this.tmiSaveProject.Size = new System.Drawing.Size(168, 22);
            this.tmiSaveProject.Text = "Save Project";
            this.tmiSaveProject.Click += new System.EventHandler(this.tmiSaveProject_Click);
            // tmiSaveProjectAs
            this.tmiSaveProjectAs.Name = "tmiSaveProjectAs";
            this.tmiSaveProjectAs.Size = new System.Drawing.Size(168, 22);
            this.tmiSaveProjectAs.Text = "Save Project As...";
            this.tmiSaveProjectAs.Click += new System.EventHandler(this.tmiSaveProjectAs_Click);
            // toolStripMenuItem1
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(165, 6);
            // tmiAddGlowData
            this.tmiAddGlowData.Name = "tmiAddGlowData";
            this.tmiAddGlowData.Size = new System.Drawing.Size(168, 22);
            this.tmiAddGlowData.Text = "Add Glow &Data...";
            this.tmiAddGlowData.Click += new System.EventHandler(this.tmiAddGlowData_Click);
            // tmiSaveGlowData
            this.tmiSaveGlowData.Name = "tmiSaveGlowData";
            this.tmiSaveGlowData.Size = new System.Drawing.Size(168, 22);
            this.tmiSaveGlowData.Text = "Save Glow Data...";
            // toolStripMenuItem2
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(165, 6);
            // tmiNewMaterial
            this.tmiNewMaterial.Enabled = false;
            this.tmiNewMaterial.Name = "tmiNewMaterial";
            this.tmiNewMaterial.Size = new System.Drawing.Size(168, 22);
            this.tmiNewMaterial.Text = "New Material";
            this.tmiNewMaterial.Click += new System.EventHandler(this.tmiNewMaterial_Click);
            // tmiOpenMaterial
            this.tmiOpenMaterial.Name = "tmiOpenMaterial";
            this.tmiOpenMaterial.Size = new System.Drawing.Size(168, 22);
            this.tmiOpenMaterial.Text = "Open &Material";
            this.tmiOpenMaterial.Click += new System.EventHandler(this.tmiOpenMaterial_Click);
            // tmiSaveMaterial
            this.tmiSaveMaterial.Name = "tmiSaveMaterial";
            this.tmiSaveMaterial.Size = new System.Drawing.Size(168, 22);
            this.tmiSaveMaterial.Text = "Save Material";
            this.tmiSaveMaterial.Click += new System.EventHandler(this.tmiSaveMaterial_Click);
            // toolStripMenuItem3
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(165, 6);
            // tmiRecentProject
            this.tmiRecentProject.Name = "tmiRecentProject";
            this.tmiRecentProject.Size = new System.Drawing.Size(168, 22);
            this.tmiRecentProject.Text = "Recent Project";
            // toolStripMenuItem4
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(165, 6);
            // tmiExit
            this.tmiExit.Name = "tmiExit";
            this.tmiExit.Size = new System.Drawing.Size(168, 22);
            this.tmiExit.Text = "E&xit";
            this.tmiExit.Click += new System.EventHandler(this.tmiExit_Click);
            // tmiEdit
            this.tmiEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiEditDataSet,
            this.tmiEditGlowData});
            this.tmiEdit.Name = "tmiEdit";
            this.tmiEdit.Size = new System.Drawing.Size(39, 20);
            this.tmiEdit.Text = "&Edit";
            // tmiEditDataSet
            this.tmiEditDataSet.Name = "tmiEditDataSet";
            this.tmiEditDataSet.Size = new System.Drawing.Size(197, 22);
            this.tmiEditDataSet.Text = "Data Set Information";
            // tmiEditGlowData
            this.tmiEditGlowData.Name = "tmiEditGlowData";
            this.tmiEditGlowData.Size = new System.Drawing.Size(197, 22);
            this.tmiEditGlowData.Text = "Glow Data Information";
            // tmiView
            this.tmiView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiProjectReport,
            this.toolStripMenuItem5,
            this.tmiListTLOSLData,
            this.tmiPlotGraph,
            this.tmiPlotTheoreticalTLOSLGraph,
            this.tmiPlotEachTrapGraph,
            this.tmiPlotTempStimLightGraph});
            this.tmiView.Name = "tmiView";
            this.tmiView.Size = new System.Drawing.Size(45, 20);
            this.tmiView.Text = "&View";
            // tmiProjectReport
            this.tmiProjectReport.Name = "tmiProjectReport";
            this.tmiProjectReport.Size = new System.Drawing.Size(236, 22);
            this.tmiProjectReport.Text = "Project Report";
            this.tmiProjectReport.Click += new System.EventHandler(this.tmiProjectReport_Click);
            // toolStripMenuItem5
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(233, 6);
            // tmiListTLOSLData
            this.tmiListTLOSLData.Name = "tmiListTLOSLData";
            this.tmiListTLOSLData.Size = new System.Drawing.Size(236, 22);
            this.tmiListTLOSLData.Text = "List TL/OSL &Data";
            this.tmiListTLOSLData.Click += new System.EventHandler(this.tmiListTLOSLData_Click);
            // tmiPlotGraph
            this.tmiPlotGraph.Enabled = false;
            this.tmiPlotGraph.Name = "tmiPlotGraph";
            this.tmiPlotGraph.Size = new System.Drawing.Size(236, 22);
            this.tmiPlotGraph.Text = "Plot &Graph";
            // tmiPlotTheoreticalTLOSLGraph
            this.tmiPlotTheoreticalTLOSLGraph.Name = "tmiPlotTheoreticalTLOSLGraph";
            this.tmiPlotTheoreticalTLOSLGraph.Size = new System.Drawing.Size(236, 22);
            this.tmiPlotTheoreticalTLOSLGraph.Text = "Plot Theoretical TL/OSL Graph";
            this.tmiPlotTheoreticalTLOSLGraph.Click += new System.EventHandler(this.tmiPlotTheoreticalTLOSLGraph_Click);
            // tmiPlotEachTrapGraph
            this.tmiPlotEachTrapGraph.Name = "tmiPlotEachTrapGraph";
            this.tmiPlotEachTrapGraph.Size = new System.Drawing.Size(236, 22);
            this.tmiPlotEachTrapGraph.Text = "Plot &Each Trap Graph";
            this.tmiPlotEachTrapGraph.Click += new System.EventHandler(this.tmiPlotEachTrapGraph_Click);
            // tmiPlotTempStimLightGraph
            this.tmiPlotTempStimLightGraph.Name = "tmiPlotTempStimLightGraph";
            this.tmiPlotTempStimLightGraph.Size = new System.Drawing.Size(236, 22);
            this.tmiPlotTempStimLightGraph.Text = "Plot Temp/Stim. Light  Graph";
            this.tmiPlotTempStimLightGraph.Click += new System.EventHandler(this.tmiPlotTempStimLightGraph_Click);
            // tmiAnalysis
            this.tmiAnalysis.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiDeconvolution,
            this.toolStripMenuItem6,
            this.tmiMultipleAnalysis,
            this.toolStripMenuItem7,
            this.tmiAutoGenerate,
            this.tmiAutoGenerate2});
            this.tmiAnalysis.Name = "tmiAnalysis";
            this.tmiAnalysis.Size = new System.Drawing.Size(62, 20);
            this.tmiAnalysis.Text = "&Analysis";
            this.tmiAnalysis.DropDownOpening += new System.EventHandler(this.miAnalysis_Popup);
            // tmiDeconvolution
            this.tmiDeconvolution.Name = "tmiDeconvolution";
            this.tmiDeconvolution.Size = new System.Drawing.Size(229, 22);
            this.tmiDeconvolution.Text = "&Deconvolution...";
            this.tmiDeconvolution.Click += new System.EventHandler(this.tmiDeconvolution_Click);
            // toolStripMenuItem6
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(226, 6);
            // tmiMultipleAnalysis
            this.tmiMultipleAnalysis.Name = "tmiMultipleAnalysis";
            this.tmiMultipleAnalysis.Size = new System.Drawing.Size(229, 22);
            this.tmiMultipleAnalysis.Text = "Mutiple Analysis...";
            this.tmiMultipleAnalysis.Visible = false;
            this.tmiMultipleAnalysis.Click += new System.EventHandler(this.tmiMultipleAnalysis_Click);
            // toolStripMenuItem7
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(226, 6);
            // tmiAutoGenerate
            this.tmiAutoGenerate.Name = "tmiAutoGenerate";
            this.tmiAutoGenerate.Size = new System.Drawing.Size(229, 22);
            this.tmiAutoGenerate.Text = "Auto Generate and Analysis";
            this.tmiAutoGenerate.Visible = false;
            this.tmiAutoGenerate.Click += new System.EventHandler(this.tmiAutoGenerate_Click);
            // tmiAutoGenerate2
            this.tmiAutoGenerate2.Enabled = false;
            this.tmiAutoGenerate2.Name = "tmiAutoGenerate2";
            this.tmiAutoGenerate2.Size = new System.Drawing.Size(229, 22);
            this.tmiAutoGenerate2.Text = "Auto Generate and Analysis2";
            this.tmiAutoGenerate2.Visible = false;
            this.tmiAutoGenerate2.Click += new System.EventHandler(this.tmiAutoGenerate2_Click);
            // tmiMaterial
            this.tmiMaterial.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiAddTrap,
            this.tmiEditTrap,
            this.tmiRemoveTrap,
            this.toolStripMenuItem8,
            this.tmiLoadMaterialDB});
            this.tmiMaterial.Name = "tmiMaterial";
            this.tmiMaterial.Size = new System.Drawing.Size(62, 20);
            this.tmiMaterial.Text = "&Material";
            // tmiAddTrap
            this.tmiAddTrap.Name = "tmiAddTrap";
            this.tmiAddTrap.Size = new System.Drawing.Size(157, 22);
            this.tmiAddTrap.Text = "Add Trap...";
            this.tmiAddTrap.Click += new System.EventHandler(this.tmiAddTrap_Click);
            // tmiEditTrap
            this.tmiEditTrap.Name = "tmiEditTrap";
            this.tmiEditTrap.Size = new System.Drawing.Size(157, 22);
            this.tmiEditTrap.Text = "Edit Trap...";
            // tmiRemoveTrap
            this.tmiRemoveTrap.Name = "tmiRemoveTrap";
            this.tmiRemoveTrap.Size = new System.Drawing.Size(157, 22);
            this.tmiRemoveTrap.Text = "Remove Trap...";
            // toolStripMenuItem8
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(154, 6);
            // tmiLoadMaterialDB
            this.tmiLoadMaterialDB.Enabled = false;
            this.tmiLoadMaterialDB.Name = "tmiLoadMaterialDB";
            this.tmiLoadMaterialDB.Size = new System.Drawing.Size(157, 22);
            this.tmiLoadMaterialDB.Text = "&Load Data Base";
            // tmiOption
            this.tmiOption.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiTLOSLdata,
            this.tmiFittingStrategy,
            this.tmiViewOption});
            this.tmiOption.Name = "tmiOption";
            this.tmiOption.Size = new System.Drawing.Size(56, 20);
            this.tmiOption.Text = "&Option";
            // tmiTLOSLdata
            this.tmiTLOSLdata.Name = "tmiTLOSLdata";
            this.tmiTLOSLdata.Size = new System.Drawing.Size(156, 22);
            this.tmiTLOSLdata.Text = "&TL/OSL Data";
            this.tmiTLOSLdata.Click += new System.EventHandler(this.tmiTLOSLdata_Click);
            // tmiFittingStrategy
            this.tmiFittingStrategy.Name = "tmiFittingStrategy";
            this.tmiFittingStrategy.Size = new System.Drawing.Size(156, 22);
            this.tmiFittingStrategy.Text = "&Fitting Strategy";
            this.tmiFittingStrategy.Click += new System.EventHandler(this.tmiFittingStrategy_Click);
            // tmiViewOption
            this.tmiViewOption.Name = "tmiViewOption";
            this.tmiViewOption.Size = new System.Drawing.Size(156, 22);
            this.tmiViewOption.Text = "View";
            this.tmiViewOption.Click += new System.EventHandler(this.tmiViewOption_Click);
            // tmlHelp
            this.tmlHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiHelpOnHelp,
            this.toolStripMenuItem9,
            this.tmiAbout});
            this.tmlHelp.Name = "tmlHelp";
            this.tmlHelp.Size = new System.Drawing.Size(44, 20);
            this.tmlHelp.Text = "&Help";
            // tmiHelpOnHelp
            this.tmiHelpOnHelp.Name = "tmiHelpOnHelp";
            this.tmiHelpOnHelp.Size = new System.Drawing.Size(178, 22);
            this.tmiHelpOnHelp.Text = "&Help";
            // toolStripMenuItem9
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(175, 6);
            // tmiAbout
            this.tmiAbout.Name = "tmiAbout";
            this.tmiAbout.Size = new System.Drawing.Size(178, 22);
            this.tmiAbout.Text = "&About TL/OSL Anal";
            this.tmiAbout.Click += new System.EventHandler(this.tmiAbout_Click);
            // stsStatus
            this.stsStatus.Location = new System.Drawing.Point(0, 506);
            this.stsStatus.Name = "stsStatus";
            this.stsStatus.Size = new System.Drawing.Size(852, 22);
            this.stsStatus.TabIndex = 1;
            this.stsStatus.Text = "statusStrip1";
            // composerUC
            this.composerUC.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.composerUC.BackColor = System.Drawing.Color.White;
            this.composerUC.Location = new System.Drawing.Point(0, 25);
            this.composerUC.Name = "composerUC";
            this.composerUC.selectedPageNumber = 0;
            this.composerUC.Size = new System.Drawing.Size(852, 501);
            this.composerUC.TabIndex = 2;
            this.composerUC.viewProtocol = null;
            this.composerUC.SelectedPageNumberChange += new TlOslUserCtrl.ComposerUC.SelectedPageNumberChangeHandler(this.composerUC_SelectedPageNumberChange);
            this.composerUC.GlowDataSave += new TlOslUserCtrl.ComposerUC.GlowDataSaveHandler(this.composerUC_GlowDataSave);
            this.composerUC.UnknownsChange += new TlOslUserCtrl.ComposerUC.UnknownsChangeHandler(this.composerUC_UnknownsChange);
            // MainForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(852, 528);
            this.Controls.Add(this.composerUC);
            this.Controls.Add(this.stsStatus);
            this.Controls.Add(this.msMainMenu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.msMainMenu;
            this.MinimumSize = new System.Drawing.Size(600, 500);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TL/OSL Glow Curve Analyzer";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.msMainMenu.ResumeLayout(false);
            this.msMainMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
