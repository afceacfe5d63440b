/*
 * Shows the descriptions of one treatment's exposure, of the shared material and of its
 * temperature profile. It also lists the other data sets that share the same exposure or
 * temperature data. The exposure and material descriptions can be edited. The caller sets
 * treatment and composer before showing. A description is written back only when OK is clicked and
 * its box changed after loading.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TlOslUserCtrl;

namespace TlOslUserCtrl
{
    public partial class TreatmentInfoDialog : Form
    {
        public TlOslData.Treatment treatment;
        public TlOslData.Composer composer;
        /// <summary>
        /// Set by the TextChanged handlers and cleared at the end of Load, so btOK_Click writes
        /// back only boxes the user changed.
        /// </summary>
        private bool isEditedExposureTag = false;
        private bool isEditedMaterialTag = false;

        public TreatmentInfoDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Without treatment nothing is filled; without composer the material box and both data-set
        /// lists stay empty.
        /// </summary>
        private void TreatmentInfoDialog_Load(object sender, EventArgs e)
        {
            if (treatment != null)
            {
                tbxExposureTag.Text = treatment.exposure.tag;
                if (composer != null)
                {
                    tbxMaterialTag.Text = composer.material.Tag;

                    // Exposure Related DataSet
                    string tmpStr = "";
                    List<TlOslData.Treatment> l = composer.treatmentList;
                    for (int ii = 0; ii < l.Count; ii++)
                    {
                        // Each other treatment whose exposure Equals this one is listed by its
                        // 1-based position. For example, a match at index 2 adds "[Data Set 3] ",
                        // and no match gives "only this Data Set".
                        if (l[ii].Equals(treatment) == false)
                        {
                            if (l[ii].exposure.Equals(treatment.exposure))
                                tmpStr += "[Data Set " + (ii + 1) + "] ";
                        }
                    }
                    if (tmpStr == "")
                        tmpStr = "only this Data Set";
                    tbxExposureRelatedDataSet.Text = tmpStr;
                }


                if (treatment.tempData != null)
                {
                    tbxTemperatureTag.Text = treatment.tempData.TinyReport();
                    // Temperature Related DataSet
                    if (composer != null)
                    {
                        string tmpStr = "";
                        List<TlOslData.Treatment> l = composer.treatmentList;
                        for (int ii = 0; ii < l.Count; ii++)
                        {
                            if (l[ii].Equals(treatment) == false)
                            {
                                // Other treatments with no temperature data are skipped rather
                                // than compared.
                                if (l[ii].tempData != null && l[ii].tempData.Equals(treatment.tempData))
                                    tmpStr += "[Data Set " + (ii + 1) + "] ";
                            }
                        }
                        if (tmpStr == "")
                            tmpStr = "only this Data Set";

                        tbxTemperatureRelatedDataSet.Text = tmpStr;
                    }
                }
                else
                {
                    // With no temperature data, the whole temperature group is disabled.
                    gbTemp.Enabled = false;
                }
                // Filling the boxes above raised TextChanged; only the user's edits count.
                isEditedExposureTag = isEditedMaterialTag = false;
            }
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            if (isEditedExposureTag)
            {
                treatment.exposure.tag = tbxExposureTag.Text;
            }
            // Only a material edit marks the composer modified; the exposure tag is written
            // without setting isModified.
            if (isEditedMaterialTag && composer != null)
            {
                composer.material.Tag = tbxMaterialTag.Text;
                composer.isModified = true;
            }
        }

        private void tbxExposureTag_TextChanged(object sender, EventArgs e)
        {
            // Setting Text in Load also raises TextChanged; Load clears the flag after filling the
            // box.
            isEditedExposureTag = true;
        }

        private void tbxMaterialTag_TextChanged(object sender, EventArgs e)
        {
            isEditedMaterialTag = true;
        }

    }
}
