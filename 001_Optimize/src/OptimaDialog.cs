/*
 * Searches for values of the composer's unknowns that lower ErrorF, which is the composer's error
 * times a penalty for unknowns outside 0..1, and shows progress, deviation, FOM and one graph per
 * treatment. Iterate drives the search: a grid walk around a center point refines each grid point
 * with SimplexOptima, HessianOptima or both, and between walks it periodically runs refinements
 * that mark parameter groups fixed, then picks a new center. Those refinements change the
 * composer's isFixed flags; isFixedArray holds the user's flags from construction and
 * resetParametersFixedAttribute writes them back. Iterate runs on IterationThread from the Iterate
 * button, or on the caller in AutoIterate, and UI updates go through Invoke helpers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TlOslData;
using TlOslFtn;
using GraphCtrl;
using System.Threading;


namespace Optimize
{ 
    /// <summary>
    /// OptimaDialog の概要の説明です。
    /// </summary>
    public class OptimaDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Panel pnlGraph;
        private System.Windows.Forms.Label lbProgress;
        private System.Windows.Forms.ProgressBar pbProgress;
        private System.Windows.Forms.Label lbTolerate;
        private System.Windows.Forms.Button btIterate;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btOK;

        private Composer composer;
        private OptimaProtocol optimaProtocol;
        private SimplexOptima simplexOptima;
        private HessianOptima hessianOptima;

        /// <summary>
        /// Both are copied from composer.unknowns at construction, while the user's fixed flags are
        /// in force; this class never writes to originalUnknowns afterwards, and bestUnknowns takes
        /// every improvement Iterate finds.
        /// </summary>
        double[] originalUnknowns;
        double[] bestUnknowns;
        GraphCtrl.Graph2D[] gdGraph;
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// IterationStart is kept so StartIteration can build a fresh Thread from it once a run
		/// ends.
		/// </summary>
		private ThreadStart IterationStart;
		private Thread IterationThread;

	    /// <summary>
	    /// Trap count of the active material model; it stays 0 for a model other than Otor or Int,
	    /// which leaves only the instrument group in the loops.
	    /// </summary>
	    private int numTrap;
        private int numExp;
        /// <summary>
        /// Set only by AutoIterate; it makes FormClosed keep bestUnknowns even though no OK button
        /// closed the form.
        /// </summary>
        private bool isAutoIterate = false;

		/// <summary>
		/// User's fixed flags: row 0 holds instrument parameters, and row k holds trap k, with
		/// columns 0..numExp-1 for its n0 in each exposure and numExp onward for its material
		/// parameters, leaving room for eight of them.
		/// </summary>
		private bool[,] isFixedArray;
        /// <summary>
        /// Error at the starting unknowns; Iterate begins its minErr here, so only points that beat
        /// the start count as improvements.
        /// </summary>
        private double originalErr;
		// One generator for the whole search: Randoms made in quick succession share a clock seed.
		private System.Random random = new System.Random();
       //构造
		public OptimaDialog(Composer composer, OptimaProtocol optimaProtocol)
		{
			// InitializeComponent must run first, because the constructor writes lbTolerate and
			// adds graphs to pnlGraph.
			InitializeComponent();
			this.optimaProtocol = optimaProtocol;
			this.composer = composer;

            simplexOptima = new SimplexOptima(this, optimaProtocol.simplexProtocol);
            hessianOptima = new HessianOptima(this, optimaProtocol);

			int u = composer.unknowns.Length;
			originalUnknowns = new double[u];
			Array.Copy(composer.unknowns, originalUnknowns, u);
			bestUnknowns = new double[u];
			Array.Copy(composer.unknowns, bestUnknowns, u);
            
			// ErrorF is called before getFOMvalue is read, the same order Iterate keeps each time
			// it updates this label.
			originalErr = ErrorF(originalUnknowns);
			lbTolerate.Text = "Dev=" + originalErr.ToString("F7") + 
				",   FOM=" + Math.Round(composer.getFOMvalue()*1000)/1000 + "%";
			
			if(composer.material.materialModel == MaterialModel.Otor)
			{
				numTrap = composer.material.otorList.Count;
			}
			else if(composer.material.materialModel == MaterialModel.Int)
			{
				numTrap = composer.material.intModel.trapParamList.Count;
			}
			numExp = composer.exposureList.Count;
            setFixedArray();

			// The thread is only created here; btIterate_Click starts it.
			IterationStart = new ThreadStart(StartIteration);
			IterationThread = new Thread(IterationStart);
			
			// One graph per treatment in treatmentList order; plotGraph relies on gdGraph[i]
			// matching treatmentList[i].
			gdGraph = new GraphCtrl.Graph2D[composer.treatmentList.Count];
			for(int index=0; index<gdGraph.Length; index++)
			{
				gdGraph[index] = new GraphCtrl.Graph2D();
				gdGraph[index].DataBackgroundColor = Color.FromArgb(255,255,255);
				gdGraph[index].Load += new System.EventHandler(this.gdGraph_Load);
				pnlGraph.Controls.Add(gdGraph[index]);
			}
			pnlGraph_Resize(this,null);
			// Attached after gdGraph is made: the form's autoscale resizes the panel inside
			// InitializeComponent, while gdGraph is still null.
			this.pnlGraph.Resize += new System.EventHandler(this.pnlGraph_Resize);
		}

		private void pnlGraph_Resize(object sender, System.EventArgs e)
		{
			int num = gdGraph.Length;
			// Near-square grid with at least as many cells as curves, e.g. 5 curves give cols=3,
			// rows=2, filled left to right then down.
			int cols = (int)Math.Ceiling(Math.Sqrt(num));
			int rows = (int)Math.Ceiling(1.0*num/cols);
			// Integer division: a 598-pixel panel with 3 columns gives w=199 and leaves one pixel
			// unused.
			int w = pnlGraph.Width/cols;
			int h = pnlGraph.Height/rows;
			for(int i=0; i<gdGraph.Length; i++)
			{
				int colIndex = i%cols;
				int rowIndex = i/cols;
				gdGraph[i].Location = new Point(colIndex*w, rowIndex*h);
				gdGraph[i].Size = new Size(w,h);
			}
		}
       // 确定送代的n0t表
		private void setFixedArray()
		{
			// Captures the flags once, before any refinement changes them; the Otor and Int
			// branches differ only in where a trap's material parameters are kept.
			isFixedArray = new bool[numTrap+1, numExp+8];
            //設定
			if(composer.material.materialModel == MaterialModel.Otor)
			{
				int numInstParam = composer.instrument.paramArray.Length;
				for(int i=0; i<numInstParam; i++) 
				{
					isFixedArray[0, i] = composer.instrument.paramArray[i].isFixed;
				}
				for(int i=0; i<numTrap; i++)
				{
					for(int j=0; j<numExp; j++) 
					{
						isFixedArray[i+1, j] = composer.exposureList[j].n0List[i].isFixed;
					}
					int numMatParam = composer.material.otorList[i].param.Length;
					for(int j=0; j<numMatParam; j++) 
					{
						isFixedArray[i+1, numExp+j] = composer.material.otorList[i].param[j].isFixed;
					}
				}
			}
			else if(composer.material.materialModel == MaterialModel.Int)
			{
				int numInstParam = composer.instrument.paramArray.Length;
				for(int i=0; i<numInstParam; i++) 
				{
					isFixedArray[0, i] = composer.instrument.paramArray[i].isFixed;
				}
				for(int i=0; i<numTrap; i++)
				{
					for(int j=0; j<numExp; j++) 
					{
						isFixedArray[i+1, j] = composer.exposureList[j].n0List[i].isFixed;
					}
					int numMatParam = composer.material.intModel.trapParamList[i].param.Length;
					for(int j=0; j<numMatParam; j++) 
					{
						isFixedArray[i+1, numExp+j] = composer.material.intModel.trapParamList[i].param[j].isFixed;
					}
				}
			}
		}
      
      // 恢复isFixed设置
		private void resetParametersFixedAttribute()
		{
			// Mirrors setFixedArray: it writes every saved flag back, and only then is
			// composer.resetUnknowns called, with the user's flags in force.
			if(composer.material.materialModel == MaterialModel.Otor)
			{
				int numInstParam = composer.instrument.paramArray.Length;
				for(int i=0; i<numInstParam; i++) 
				{
					composer.instrument.paramArray[i].isFixed = isFixedArray[0, i];
				}
				for(int i=0; i<numTrap; i++)
				{
					for(int j=0; j<numExp; j++) 
					{
						composer.exposureList[j].n0List[i].isFixed = isFixedArray[i+1, j];
					}
					int numMatParam = composer.material.otorList[i].param.Length;
					for(int j=0; j<numMatParam; j++) 
					{
						composer.material.otorList[i].param[j].isFixed = isFixedArray[i+1, numExp+j];
					}
				}
			}
			else if(composer.material.materialModel == MaterialModel.Int)
			{
				int numInstParam = composer.instrument.paramArray.Length;
				for(int i=0; i<numInstParam; i++) 
				{
					composer.instrument.paramArray[i].isFixed = isFixedArray[0, i];
				}
				for(int i=0; i<numTrap; i++)
				{
					for(int j=0; j<numExp; j++) 
					{
						composer.exposureList[j].n0List[i].isFixed = isFixedArray[i+1, j];
					}
					int numMatParam = composer.material.intModel.trapParamList[i].param.Length;
					for(int j=0; j<numMatParam; j++) 
					{
						composer.material.intModel.trapParamList[i].param[j].isFixed = isFixedArray[i+1, numExp+j];
					}
				}
			}

			composer.resetUnknowns();
		}
      // 图表
		private void plotGraph()
		{
			// Iterate calls this from the worker thread too; the graphs are drawn on the UI thread.
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(plotGraph));
				return;
			}
			// A null treatment leaves its graph as it was.
			for(int i=0; i<gdGraph.Length; i++)
			{
				Treatment t = composer.treatmentList[i];
				if(t!=null)
				{
					t.setGraph(gdGraph[i]);
					gdGraph[i].Invalidate();
				}
			}
		}
        // 送代函数
        private double Iterate()
		{
			// The outer loop makes one pass per random restart, up to optimaProtocol.RandomLoop;
			// the inner loop walks a full grid around centerUnknowns. Both loops stop early once
			// minErr is at or below optimaProtocol.Tolerance.
			int numUnknowns = composer.unknowns.Length;
			double[] centerUnknowns = new double[numUnknowns];
			double[] trialUnknowns = new double[numUnknowns];
			Array.Copy(bestUnknowns, centerUnknowns, numUnknowns);
			int[] gridNo4Direction = new int[numUnknowns];
			int randomCounter = 0;

			// minErr begins at the error of the starting unknowns, not of bestUnknowns, and can
			// only go down from there.
			double minErr = originalErr;
			double err = double.MaxValue;
			
			do{
				{
					// Every grid walk starts at offset zero in every direction.
					for(int i=0; i<numUnknowns; i++) 
					{
						gridNo4Direction[i] = 0;
					}
					int stepCount;
					bool isAdvanced;
					int count = 0;
					do{
						for(int i=0; i<numUnknowns; i++) 
						{
							// Grid index g maps to an offset: an even g gives +g/2 steps, an odd g
							// gives -(g/2+1) steps. With GridNumber=5 the indices 0..4 give 0, -1,
							// +1, -2, +2 times StepSize, so the walk spreads out from the center.
							stepCount = gridNo4Direction[i]/2;
							if(gridNo4Direction[i]%2 == 0) 
							{
								trialUnknowns[i] = centerUnknowns[i]+stepCount*optimaProtocol.StepSize;
							}
							else
							{
								trialUnknowns[i] = centerUnknowns[i]-(stepCount+1)*optimaProtocol.StepSize;
						
							}
						}

						// For Both, simplex and Hessian get the same trialUnknowns array, and only
						// the Hessian return value becomes err.
						switch(optimaProtocol.optimaMethod)
						{
							case OptimaMethod.Simplex:
							err = simplexOptima.Iterate(trialUnknowns);
							break;
							case OptimaMethod.Hessian:
							err = hessianOptima.Iterate(trialUnknowns);
							break;
							case OptimaMethod.Both:
							simplexOptima.Iterate(trialUnknowns);
							err = hessianOptima.Iterate(trialUnknowns);
							break;
						}

						// On an improvement, bestUnknowns takes the trial point and ErrorF is
						// evaluated on it before the label reads the FOM and the graphs are
						// redrawn.
						if(err<minErr)
						{
							minErr = err;
							Array.Copy(trialUnknowns, bestUnknowns, numUnknowns);
							ErrorF(bestUnknowns);
							Set_lbTolerate_Text("Dev=" + minErr.ToString("F7") + 
								",   FOM=" + Math.Round(composer.getFOMvalue()*1000)/1000 + "%");

							plotGraph();
						}

						// Advances gridNo4Direction like an odometer: digit 0 counts up, and a
						// digit at GridNumber-1 resets to 0 and carries into the next one. With
						// two unknowns and GridNumber=3 the order is (0,0),(1,0),(2,0),(0,1)
						// through (2,2), nine points; a carry out of the last digit leaves count
						// equal to numUnknowns, which ends the walk.
						isAdvanced = false;
						count = 0;
						do{
							if(gridNo4Direction[count]>=optimaProtocol.GridNumber-1) 
							{
								gridNo4Direction[count++] = 0;
							}
							else
							{
								gridNo4Direction[count] = gridNo4Direction[count]+1;
								isAdvanced = true;
							}
						}while(!isAdvanced && count<numUnknowns);
					}while(count<numUnknowns && minErr>optimaProtocol.Tolerance);
				}
                // After each grid walk, divisibility of randomCounter picks extra steps: every 4th
                // pass runs the per-group refinement and every 7th the random-subset refinement,
                // and both run on pass 28.
                randomCounter++;
				// Optimal development for each peak
				if(randomCounter/4*4 == randomCounter)
				{
					// The refinement gets the error at bestUnknowns as the value it has to beat.
					err = OptimizationWithCirculationEachPeak(ErrorF(bestUnknowns));
					if(err<minErr)
					{
						minErr = err;
						Set_lbTolerate_Text("Dev=" + minErr.ToString("F7") + 
							",   FOM=" + Math.Round(composer.getFOMvalue()*1000)/1000 + "%");
						// These refinements leave the composer on their best point, so its
						// unknowns are copied rather than the grid's trialUnknowns.
						Array.Copy(composer.unknowns, bestUnknowns, numUnknowns);
					}
				}
				// 消除随机未知
				if(randomCounter/7*7 == randomCounter)
				{
					// Same pattern as above, with random subsets of parameters marked fixed; its
					// result is adopted only if it beats minErr.
					err = OptimizationWithRandomUnknownOFF(ErrorF(bestUnknowns));
					if(err<minErr)
					{
						minErr = err;
						Set_lbTolerate_Text("Dev=" + minErr.ToString("F7") + 
							",   FOM=" + Math.Round(composer.getFOMvalue()*1000)/1000 + "%");
						Array.Copy(composer.unknowns, bestUnknowns, numUnknowns);
					}
				}
				// Picks the center of the next walk: every 9th pass it is exactly bestUnknowns,
				// otherwise every 47th pass a jitter of the original unknowns, otherwise a jitter
				// of bestUnknowns. A pass divisible by both 9 and 47, such as 423, takes the first
				// branch.
				if(randomCounter/9*9 == randomCounter)
				{
					Array.Copy(bestUnknowns, centerUnknowns, numUnknowns);
				}
				else if(randomCounter/47*47 == randomCounter)
				{
					//Data collects around the initial value.
					centerUnknowns = makeRandomUnknowns(originalUnknowns);
				}
				else
				{
					//Data collects around the optimal value.
					centerUnknowns = makeRandomUnknowns(bestUnknowns);
				}
				// Integer percentage: RandomLoop=30 at pass 7 gives 700/30 = 23.
				int percent = 100*randomCounter/optimaProtocol.RandomLoop;
				Set_pbProgress_Value(percent);
				Set_lbProgress_Text(percent + "%");
			}while(randomCounter<optimaProtocol.RandomLoop && minErr>optimaProtocol.Tolerance);

			Set_pbProgress_Value(100);
			Set_lbProgress_Text("100%");
            // The return value is ErrorF at bestUnknowns, recomputed here, while the label shows
            // minErr.
            err = ErrorF(bestUnknowns);
			Set_lbTolerate_Text("Dev=" + minErr.ToString("F7") + 
				",   FOM=" + Math.Round(composer.getFOMvalue()*1000)/1000 + "%");
            return err;
		}		
        private delegate void Set_lbTolerate_TextCallback(string text);
		/// <summary>
		/// Called from the worker thread: Invoke re-enters this method on the UI thread and blocks
		/// the caller until the label is set. The helpers below follow the same pattern.
		/// </summary>
		private void Set_lbTolerate_Text(string text)
		{
			if (this.lbTolerate.InvokeRequired)
			{
				Set_lbTolerate_TextCallback d = new Set_lbTolerate_TextCallback(Set_lbTolerate_Text);
				this.Invoke(d, new object[] {text});
			}
			else
			{
				this.lbTolerate.Text = text;
			}
		}
        private delegate void Set_lbProgress_TextCallback(string text);
		private void Set_lbProgress_Text(string text)
		{
			if (this.lbProgress.InvokeRequired)
			{
				Set_lbProgress_TextCallback d = new Set_lbProgress_TextCallback(Set_lbProgress_Text);
				this.Invoke(d, new object[] {text});
			}
			else
			{
				this.lbProgress.Text = text;
			}
		}

        private delegate void Set_pbProgress_ValueCallback(int value);
        /// <summary>
        /// The value has to lie in the bar's range, which the designer leaves at the default
        /// 0..100; Iterate only passes 0..100.
        /// </summary>
        private void Set_pbProgress_Value(int value)
		{
			if (this.pbProgress.InvokeRequired)
			{
				Set_pbProgress_ValueCallback d = new Set_pbProgress_ValueCallback(Set_pbProgress_Value);
				this.Invoke(d, new object[] {value});
			}
			else
			{
				this.pbProgress.Value = value;
			}
		}

        private delegate void Set_btIterate_TextCallback(string text);
		/// <summary>
		/// StartIteration uses this to put the button back in its start state, the text
		/// btIterate_Click switches on.
		/// </summary>
		private void Set_btIterate_Text(string text)
		{
			if (this.btIterate.InvokeRequired)
			{
				Set_btIterate_TextCallback d = new Set_btIterate_TextCallback(Set_btIterate_Text);
				this.Invoke(d, new object[] {text});
			}
			else
			{
				this.btIterate.Text = text;
			}
		}
		
        // 随机循环数为每个[5%]高峰的目标
        /// <summary>
        /// 随机循环数为每个[5%]高峰的目标
        /// A circulating optimization of a random plotting number
        /// for each target peak[5%].
        /// </summary>
        private double OptimizationWithCirculationEachPeak(double minErr)
		{
            // Round k (0 for the instrument, 1..numTrap for the traps) frees only group k, using
            // its user flags, and marks every other group fixed, then runs three simplex attempts
            // on the resulting unknowns. The minErr passed in is the error to beat. The return
            // value is the last minErr set, which each round with more than one unknown replaces
            // with ErrorF at its base point. All flags are restored at the end.
            double err;
            int numAllInstParams = composer.instrument.paramArray.Length;
            for (int numTargetPeak = 0; numTargetPeak < numTrap + 1; numTargetPeak++)
            {
                if (composer.material.materialModel == MaterialModel.Otor)
                {
                    // The parameter count is read from the first trap and used for every trap.
                    int numModParams = composer.material.otorList[0].param.Length;
                    for (int numFixedParam = 0; numFixedParam < numTrap + 1; numFixedParam++)
                    {
                        //Release all parameters.
                        if (numTargetPeak == numFixedParam)
                        {
                            // Group 0 is the instrument; group k>0 is entry k-1 of the trap and n0
                            // lists and row k of isFixedArray.
                            if (numFixedParam == 0)
                            {
                                for (int numInstrumentParam = 0; numInstrumentParam < numAllInstParams; numInstrumentParam++)
                                {
                                    composer.instrument.paramArray[numInstrumentParam].isFixed = isFixedArray[0, numInstrumentParam];
                                }
                            }
                            else
                            {
                                for (int numExposureParam = 0; numExposureParam < numExp; numExposureParam++)
                                {
                                    composer.exposureList[numExposureParam].n0List[numFixedParam - 1].isFixed = isFixedArray[numFixedParam, numExposureParam];
                                }
                                for (int numMatrialParam = 0; numMatrialParam < numModParams; numMatrialParam++)
                                {
                                    composer.material.otorList[numFixedParam - 1].param[numMatrialParam].isFixed = isFixedArray[numFixedParam, numExp + numMatrialParam];
                                }

                            }
                        }
                        //Fix all parameters.
                        else
                        {
                            if (numFixedParam == 0)
                            {
                                for (int numInstrumentParam = 0; numInstrumentParam < numAllInstParams; numInstrumentParam++)
                                {
                                    composer.instrument.paramArray[numInstrumentParam].isFixed = true;
                                }
                            }
                            else
                            {
                                for (int numExposureParam = 0; numExposureParam < numExp; numExposureParam++)
                                {
                                    composer.exposureList[numExposureParam].n0List[numFixedParam - 1].isFixed = true;
                                }
                                for (int numMatrialParam = 0; numMatrialParam < numModParams; numMatrialParam++)
                                {
                                    composer.material.otorList[numFixedParam - 1].param[numMatrialParam].isFixed = true;
                                }
                            }
                        }
                    }
                }
                else
                    if (composer.material.materialModel == MaterialModel.Int)
                    {
                        int numModParams = composer.material.intModel.trapParamList[0].param.Length;
                        for (int numFixedParam = 0; numFixedParam < numTrap + 1; numFixedParam++)
                        {
                            //Release all parameters.
                            if (numTargetPeak == numFixedParam)
                            {
                                if (numFixedParam == 0)
                                {
                                    for (int numInstrumentParam = 0; numInstrumentParam < numAllInstParams; numInstrumentParam++)
                                    {
                                        composer.instrument.paramArray[numInstrumentParam].isFixed = isFixedArray[0, numInstrumentParam];
                                    }
                                }
                                else
                                {
                                    for (int numExposureParam = 0; numExposureParam < numExp; numExposureParam++)
                                    {
                                        composer.exposureList[numExposureParam].n0List[numFixedParam - 1].isFixed = isFixedArray[numFixedParam, numExposureParam];
                                    }
                                    for (int numMatrialParam = 0; numMatrialParam < numModParams; numMatrialParam++)
                                    {
                                        composer.material.intModel.trapParamList[numFixedParam - 1].param[numMatrialParam].isFixed = isFixedArray[numFixedParam, numExp + numMatrialParam];
                                    }

                                }
                            }
                            //Fix all parameters.
                            else
                            {
                                if (numFixedParam == 0)
                                {
                                    for (int numInstrumentParam = 0; numInstrumentParam < numAllInstParams; numInstrumentParam++)
                                    {
                                        composer.instrument.paramArray[numInstrumentParam].isFixed = true;
                                    }
                                }
                                else
                                {
                                    for (int numExposureParam = 0; numExposureParam < numExp; numExposureParam++)
                                    {
                                        composer.exposureList[numExposureParam].n0List[numFixedParam - 1].isFixed = true;
                                    }
                                    for (int numMatrialParam = 0; numMatrialParam < numModParams; numMatrialParam++)
                                    {
                                        composer.material.intModel.trapParamList[numFixedParam - 1].param[numMatrialParam].isFixed = true;
                                    }
                                }
                            }
                        }
                    }

                // Called after the flags change; the unknowns it leaves are this round's starting
                // point and set the size of its search.
                composer.resetUnknowns();
                int numberOfUnknowns = composer.unknowns.Length;
                // A round with zero or one unknown is skipped and leaves minErr as it was.
                if (numberOfUnknowns > 1)
                {
                    double[] baseUnknowns = new double[numberOfUnknowns];
                    Array.Copy(composer.unknowns, baseUnknowns, numberOfUnknowns);
                    double[] sourceUnknowns = new double[numberOfUnknowns];
                    Array.Copy(composer.unknowns, sourceUnknowns, numberOfUnknowns);
                    // Attempt 0 starts from the current unknowns, and attempts 1 and 2 start from
                    // a jitter of the best point so far; baseUnknowns moves only on an
                    // improvement.
                    for (int attempt = 0; attempt < 3; attempt++)
                    {
                        if (attempt != 0)
                            sourceUnknowns = makeRandomUnknowns(baseUnknowns);//Data collects around the initial value.
                        err = simplexOptima.Iterate(sourceUnknowns);
                        if (err < minErr)
                        {
                            minErr = err;
                            Array.Copy(sourceUnknowns, baseUnknowns, numberOfUnknowns);
                        }
                    }
                    // baseUnknowns is either the start or the best attempt; ErrorF hands it to the
                    // composer last, so the round ends on that point.
                    minErr = ErrorF(baseUnknowns);
                }
            }
            // Restores the user's flags before Iterate copies composer.unknowns into bestUnknowns.
            resetParametersFixedAttribute();
            return minErr;
		}

       // random unknown OFF
        /// <summary>
        /// random unknown OFF
        /// </summary>
        private double OptimizationWithRandomUnknownOFF(double minErr)
		{
            // Each round keeps user-fixed parameters fixed and marks every other parameter fixed
            // unless getBoolByRandom returns false, which it does with probability 0.2, so about
            // one in five free parameters stays free. numTargetPeak only counts the rounds,
            // numTrap+1 in all, each with a fresh draw.
            double err;
            int numAllInstParams = composer.instrument.paramArray.Length;
            for (int numTargetPeak = 0; numTargetPeak < numTrap + 1; numTargetPeak++)
            {
                if (composer.material.materialModel == MaterialModel.Otor)
                {
                    int numModParams = composer.material.otorList[0].param.Length;
                    for (int numFixedParam = 0; numFixedParam < numTrap + 1; numFixedParam++)
                    {
                        if (numFixedParam == 0)
                        {
                            for (int numInstrumentParam = 0; numInstrumentParam < numAllInstParams; numInstrumentParam++)
                            {
                                composer.instrument.paramArray[numInstrumentParam].isFixed = isFixedArray[0, numInstrumentParam] || getBoolByRandom(0.2);
                            }
                        }
                        else
                        {
                            for (int numExposureParam = 0; numExposureParam < numExp; numExposureParam++)
                            {
                                composer.exposureList[numExposureParam].n0List[numFixedParam - 1].isFixed = isFixedArray[numFixedParam, numExposureParam] || getBoolByRandom(0.2);
                            }
                            for (int numMatrialParam = 0; numMatrialParam < numModParams; numMatrialParam++)
                            {
                                composer.material.otorList[numFixedParam - 1].param[numMatrialParam].isFixed = isFixedArray[numFixedParam, numExp + numMatrialParam] || getBoolByRandom(0.2);
                            }

                        }
                    }
                }
                else
                    if (composer.material.materialModel == MaterialModel.Int)
                    {
                        int numModParams = composer.material.intModel.trapParamList[0].param.Length;
                        for (int numFixedParam = 0; numFixedParam < numTrap + 1; numFixedParam++)
                        {
                            if (numFixedParam == 0)
                            {
                                for (int numInstrumentParam = 0; numInstrumentParam < numAllInstParams; numInstrumentParam++)
                                {
                                    composer.instrument.paramArray[numInstrumentParam].isFixed = isFixedArray[0, numInstrumentParam] || getBoolByRandom(0.2);
                                }
                            }
                            else
                            {
                                for (int numExposureParam = 0; numExposureParam < numExp; numExposureParam++)
                                {
                                    composer.exposureList[numExposureParam].n0List[numFixedParam - 1].isFixed = isFixedArray[numFixedParam, numExposureParam] || getBoolByRandom(0.2);
                                }
                                for (int numMatrialParam = 0; numMatrialParam < numModParams; numMatrialParam++)
                                {
                                    composer.material.intModel.trapParamList[numFixedParam - 1].param[numMatrialParam].isFixed = isFixedArray[numFixedParam, numExp + numMatrialParam] || getBoolByRandom(0.2);
                                }

                            }
                        }
                    }
                // Same three-attempt simplex search as in OptimizationWithCirculationEachPeak, run
                // on the unknowns left free by the random flags.
                composer.resetUnknowns();
                int numberOfUnknowns = composer.unknowns.Length;
                if (numberOfUnknowns > 1)
                {
                    double[] baseUnknowns = new double[numberOfUnknowns];
                    Array.Copy(composer.unknowns, baseUnknowns, numberOfUnknowns);
                    double[] sourceUnknowns = new double[numberOfUnknowns];
                    Array.Copy(composer.unknowns, sourceUnknowns, numberOfUnknowns);
                    for (int attempt = 0; attempt < 3; attempt++)
                    {
                        if (attempt != 0)
                        {

                            //Data collects around the initial value.
                            sourceUnknowns = makeRandomUnknowns(baseUnknowns);
                        }
                        err = simplexOptima.Iterate(sourceUnknowns);
                        if (err < minErr)
                        {
                            minErr = err;
                            Array.Copy(sourceUnknowns, baseUnknowns, numberOfUnknowns);
                        }
                    }
                    minErr = ErrorF(baseUnknowns);
                }
            }
            resetParametersFixedAttribute();

            return minErr;
		}

        private bool getBoolByRandom(double falseProbability)
		{
			// NextDouble lies in [0,1), so false comes with probability about falseProbability;
			// 0.2 gives false one time in five.
			double dValue = random.NextDouble();
			
			if(dValue<=falseProbability) return false;
			else return true;
		}
		
        private double[] makeRandomUnknowns(double[] seedUnknowns)
		{
			// Each coordinate moves by a uniform offset in [-StepSize/2, StepSize/2); the seed
			// array is left unchanged.
			double[] unknowns = new double[seedUnknowns.Length];
			for(int cnt=0; cnt<seedUnknowns.Length; cnt++)
			{
				unknowns[cnt] = seedUnknowns[cnt]+
					optimaProtocol.StepSize*(random.NextDouble()-0.5);
			}
			return unknowns;
		}
		
        // 误差函数
        /// <summary>
        /// 目标函数
        /// </summary>
        /// <param name="ukn"></param>
        /// <returns></returns>
        public double ErrorF(double[] ukn) 
		{
			//  Test for constraints:
			int nc = ukn.Length; 
			// Each unknown outside 0..1 adds its squared distance to the nearest bound. For {1.5,
			// -0.5, 0.3} the penalty is 0.25+0.25 = 0.5 and the factor 1+16*0.5*0.5 = 5, so the
			// composer's error is multiplied by 5; inside the range the factor is 1.
			double penalty = 0;
			for (int i=0; i<nc; i++) 
			{
				if (ukn[i] > 1.0)  
				{
					penalty = penalty + (ukn[i]-1.0)*(ukn[i]-1.0);
				}
				else if (ukn[i] < 0.0)
				{
					penalty = penalty + (ukn[i])*(ukn[i]);
				}
			}

			return (1.0 + 16.0*penalty*penalty) * composer.getErrWithSetPrm(ukn);
        }

		private void gdGraph_Load(object sender, System.EventArgs e)
		{
			// A graph's Load redraws every graph, not only the sender.
			plotGraph();
		}

		private void btIterate_Click(object sender, System.EventArgs e)
		{
			// The button text is the run state: "&Iterate" starts the thread, and then the text
			// toggles between Suspend and Resume until StartIteration sets it back.
			switch(btIterate.Text)
			{
				case "&Iterate":
					pbProgress.Value = 0;
					IterationThread.Start();
					btIterate.Text = "Suspend";
					break;

				case "Suspend":
					IterationThread.Suspend();
					btIterate.Text = "Resume";
					break;

				case "Resume":
					IterationThread.Resume();
					btIterate.Text = "Suspend";
					break;
			}
		}
	    //迭代线程
		private void StartIteration()
		{
			// Runs on IterationThread. A Thread object can be started only once, so a new one is
			// made for the next click before the button is reset.
			Iterate();

			IterationThread = new Thread(IterationStart);
			Set_btIterate_Text("&Iterate");
		}
		
        public void AutoIterate()
        {
            // Runs the whole search on the calling thread, without IterationThread, then closes
            // the form; isAutoIterate makes FormClosed keep the result.
            isAutoIterate = true;
            Iterate();
            Close();
        }

		/// <summary>
		/// Both handlers are empty: when the form is shown modally, the DialogResult set on btOK
		/// and btCancel in InitializeComponent closes it, and FormClosed reads that result.
		/// </summary>
		private void btOK_Click(object sender, System.EventArgs e)
		{
		}

		private void btCancel_Click(object sender, System.EventArgs e)
		{

		}

		private void OptimaDialog_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			// A suspended thread, or one whose suspension waits for it to leave a sleep or wait, is
			// resumed before Abort.
			if((IterationThread.ThreadState & (ThreadState.Suspended | ThreadState.SuspendRequested)) != 0)
			{
				IterationThread.Resume();
			}
			IterationThread.Abort();
			
			// The user's flags go back before the final ErrorF; they are the flags that were in
			// force when bestUnknowns and originalUnknowns were copied.
			resetParametersFixedAttribute();
			
			// The last ErrorF call leaves the composer on the chosen set: bestUnknowns for OK or
			// an auto run, and originalUnknowns for Cancel or any other way of closing.
			if(DialogResult == DialogResult.OK || isAutoIterate) 
			{
				ErrorF(bestUnknowns);
			}
			else
			{
				ErrorF(originalUnknowns);
			}
		}
		
		#region Code Generated by the Windows Form Designer
 		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// Designer layout. The "&amp;Iterate" text set here must match the case in
		/// btIterate_Click, and pnlGraph.Resize is attached in the constructor rather than here.
		/// </summary>
		private void InitializeComponent()
		{
            this.pnlGraph = new System.Windows.Forms.Panel();
            this.lbProgress = new System.Windows.Forms.Label();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            this.lbTolerate = new System.Windows.Forms.Label();
            this.btIterate = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pnlGraph
            // 
            this.pnlGraph.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlGraph.Location = new System.Drawing.Point(0, 0);
            this.pnlGraph.Name = "pnlGraph";
            this.pnlGraph.Size = new System.Drawing.Size(598, 490);
            this.pnlGraph.TabIndex = 0;
            // 
            // lbProgress
            // 
            this.lbProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lbProgress.AutoSize = true;
            this.lbProgress.Location = new System.Drawing.Point(151, 494);
            this.lbProgress.Name = "lbProgress";
            this.lbProgress.Size = new System.Drawing.Size(21, 12);
            this.lbProgress.TabIndex = 27;
            this.lbProgress.Text = "0%";
            // 
            // pbProgress
            // 
            this.pbProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbProgress.Location = new System.Drawing.Point(4, 493);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(146, 17);
            this.pbProgress.TabIndex = 26;
            // 
            // lbTolerate
            // 
            this.lbTolerate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lbTolerate.AutoSize = true;
            this.lbTolerate.Location = new System.Drawing.Point(4, 511);
            this.lbTolerate.Name = "lbTolerate";
            this.lbTolerate.Size = new System.Drawing.Size(61, 12);
            this.lbTolerate.TabIndex = 25;
            this.lbTolerate.Text = "lbTolerate";
            // 
            // btIterate
            // 
            this.btIterate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btIterate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.btIterate.Location = new System.Drawing.Point(177, 495);
            this.btIterate.Name = "btIterate";
            this.btIterate.Size = new System.Drawing.Size(72, 24);
            this.btIterate.TabIndex = 24;
            this.btIterate.Text = "&Iterate";
            this.btIterate.UseVisualStyleBackColor = false;
            this.btIterate.Click += new System.EventHandler(this.btIterate_Click);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(472, 495);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(112, 24);
            this.btCancel.TabIndex = 23;
            this.btCancel.Text = "Cancel (Discard)";
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Location = new System.Drawing.Point(386, 495);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(80, 24);
            this.btOK.TabIndex = 22;
            this.btOK.Text = "&Ok (Keep)";
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // OptimaDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(598, 522);
            this.Controls.Add(this.lbProgress);
            this.Controls.Add(this.pbProgress);
            this.Controls.Add(this.lbTolerate);
            this.Controls.Add(this.btIterate);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.pnlGraph);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(544, 544);
            this.Name = "OptimaDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Deconvolution Status";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OptimaDialog_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}
