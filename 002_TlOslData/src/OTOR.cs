/*
 * Holds one trap's kinetic model and eight Parameter slots, and turns them into OTORPeak objects
 * for computing; each model uses only a leading run of getNumParameters() slots. setDefault fills
 * the slots for the current model. createPeakFtn builds the matching OTORPeak subclass from them,
 * and adjustPeakFtn pushes later values into an existing peak; both pass slot 2 only as its
 * product with the stimulation light brightness. In TL and OSL modes some leading slots count as
 * known, and isContainedUnknownParameter, getIndex and getNumParametersConsiderTlOslMode share
 * that rule. changeKineticModel resets the slots to the new model's defaults and then carries over
 * or converts the old values, while ToXML and setFromXML round-trip the model label and its used
 * slots.
 */
using System;
using System.Linq;

using TlOslFtn;
using System.Xml;

namespace TlOslData
{
    public class OTOR
    {
        /// <summary>
        /// Decides which slots are in use, what setDefault puts in them and which OTORPeak subclass
        /// createPeakFtn builds, so it must be set before setDefault runs.
        /// </summary>
        public OTORKineticModel kineticModel; //動力学モデル
        /// <summary>
        /// Always eight slots whatever the model, so models with fewer parameters leave the
        /// trailing slots filled with defaults but unused; setDefault, setOTOR and the copy
        /// constructor replace the Parameter objects in these slots rather than editing them.
        /// </summary>
        public Parameter[] param = new Parameter[8]; //パラメータ

        /// <summary>
        /// A new OTOR with no model given starts as GA, which uses five slots.
        /// </summary>
        public OTOR() : this(OTORKineticModel.GA) { }

        public OTOR(OTORKineticModel kineticModel)
        {
            this.kineticModel = kineticModel;
            // setDefault reads kineticModel, so the field has to be assigned first or the wrong
            // model's tags and values would be filled in.
            setDefault();
        }

        public OTOR(OTORKineticModel kineticModel, double energyLevel)
        {
            this.kineticModel = kineticModel;
            setDefault();            
            // Applied after setDefault, because setDefault replaces every slot and would overwrite
            // an earlier assignment; for OK2 this also replaces the 2.0 that setDefault puts in
            // slot 0.
            param[0].val = energyLevel;
        }

        public OTOR(OTOR otor)
        {
            // No setDefault call here: all eight slots come from the source, with the array itself
            // created by the field initializer.
            setOTOR(otor);
        }

        /// <summary>
        /// 調査すると，グラフからの最初のパラメータ調整を受けて最初のOTORルーチン設定が行われるが，その時コンストラクタでなくこれが呼ばれている．
        /// これは後から呼んで良いように，変更した部分以外には影響を与えないよう作成すべき．
        /// </summary>
        /// <param name="otor"></param>
        public void setOTOR(OTOR otor)
        {
            // The model is copied before the slots so that this object describes the same model as
            // the Parameter values it receives.
            kineticModel = otor.kineticModel;
            // Runs over all eight slots, not just the used ones, so the source must have every
            // slot filled; each slot gets a new Parameter built from the source's, and any outside
            // reference to the old Parameter objects stops tracking this OTOR.
            for (int i = 0; i < param.Length; i++)
            {
                param[i] = new Parameter(otor.param[i]);
            }
        }

        /// <summary>
        /// パラメータのデフォルト値を計算する．
        /// </summary>
        public void setDefault()
        {
            //エネルギー単位はeV
            param[0] = new Parameter(1.5, 0.3, 2.5, 0.2, 3.5, false, "Energy(eV)");
            //周波数単位はs^-1
            param[1] = new Parameter(1.0E17, 1.0E11, 1.0E21, 100, 1.0E35, true, "s");
            //熱的活性化捕獲断面積単位は[m2]
            param[2] = new Parameter(1.0E-17, 1.0E-22, 1.0E-12, 1.0E-25, 1.0E-9, true, "σ");
            //*********非線形モデルのパラメータ設定
            param[3] = new Parameter(1.0, 1.0E-5, 100000.0, 1.0E-10, 1.0E8, true, "R");
            // Slots 3 to 7 start with the values the nonlinear models need; the switch below then
            // retags or reuses some of them for the simpler models.
            param[4] = new Parameter(1.0E11, 1.0E8, 1.0E18, 100000.0, 1.0E18, true, "N");
            param[5] = new Parameter(1.0E-10, 1.0E-13, 1.0E-7, 1.0E-15, 1.0E-4, true, "Am");
            param[6] = new Parameter(1.0E9, 100000.0, 1.0E15, 1000.0, 1.0E16, true, "m0");
            param[7] = new Parameter(100.0, 1, 10000, 0.001, 1.0E10, true, "nc0");
            //↓名前と値
            switch (kineticModel)
            {
                case OTORKineticModel.OK1://1次
                    //このままでOK!
                    break;

                case OTORKineticModel.OK2://2次
                    // OK2 starts with a slot 0 value 0.5 above the base 1.5; changeKineticModel
                    // keeps this 0.5 offset when moving to or from OK2.
                    param[0].val = 2.0;
                    param[1].tag = "s'";
                    break;

                case OTORKineticModel.GOK://General
                    param[1].tag = "s\"";
                    //正も負も一緒↓
                    param[3].setParameter(1.5, 0.7, 5.0, 0.0, 7.0, false, "b");
                    break;
                case OTORKineticModel.MOK://MOK
                    param[1].tag = "s\"";
                    // MOK also reuses slot 3, here for α. changeKineticModel later sets values
                    // near its bounds (minVal + 0.01 or maxVal − 0.01), so those bounds need to
                    // stay consistent with it.
                    param[3].setParameter(0.5, 1.0E-3, 0.995, 0.0, 1.0, false, "α");
                    break;
                case OTORKineticModel.GA2://GA2
                    // GA2 reuses slot 5 for its extra α, and it is the last slot GA2 uses (six
                    // slots, indices 0 to 5).
                    param[5].setParameter(0.5, 1.0E-3, 1.0, 0.0, 1.0, false, "α");
                    break;
            }
        }

        /// <summary>
        /// OTORパラメータの個数を返す
        /// </summary>
        /// <returns></returns>
        public int getNumParameters()
        {
            // The count is the length of the used leading run of slots; GOK's 4 covers slots 0 to
            // 3, so b in slot 3 is included, and GA2's 6 reaches its α in slot 5. ToString, ToXML,
            // setFromXML and the TL/OSL helpers all rely on this count.
            switch (kineticModel)
            {
                case OTORKineticModel.OK1:
                    return 3;
                case OTORKineticModel.OK2:
                    return 3;
                case OTORKineticModel.GOK:
                    return 4;
                case OTORKineticModel.MOK:
                    return 4;
                case OTORKineticModel.GA:
                    return 5;
                case OTORKineticModel.GA2:
                    return 6;
                case OTORKineticModel.FI_sca:
                    return 8;
                case OTORKineticModel.FI2:
                    return 8;
                // Any value outside the listed cases is treated like FI_sca, as createPeakFtn and
                // adjustPeakFtn also do.
                default: //FI_sca
                    return 8;
            }
        }

        /// <summary>
        /// TLOSLのモードを考慮して，OTORパラメータの個数を返す．
        /// </summary>
        /// <returns></returns>
        public int getNumParametersConsiderTlOslMode(TlOslMode tlOslMode)
        {
            // TL mode leaves out one parameter (index 2) and OSL leaves out two (indices 0 and
            // 1), matching isContainedUnknownParameter and getIndex. Any other mode, including
            // None, gives 0.
            if (tlOslMode == TlOslMode.TL) return getNumParameters() - 1;//OTORのパラメータが１つ少ない
            if (tlOslMode == TlOslMode.OSL) return getNumParameters() - 2; //OTORのパラメータが２つ少ない
            if (tlOslMode == TlOslMode.TLOSL) return getNumParameters(); //Bでは，現在のパラメータをすべて格納する
            return 0;
        }

        /// <summary>
        /// index番目のパラメータが未知パラメータかどうか調べる．
        /// （TLモードで考えた場合，index＝"2"番目のパラメータは既知・既定のパラメータで，未知ではない．
        /// OSLモードでTLの部分を考える場合は，index＝"0","1"番目が既知既定のパラメータになる．）
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool isContainedUnknownParameter(int index, TlOslMode tlOslMode)
        {
            // Checked first, so a slot beyond the model's count is reported as not unknown in
            // every mode; for example, OK1 with index 3 gives false even in TLOSL.
            if (index >= getNumParameters()) return false; //個数を超えているから当然含まれていない

            //既知パラメータの除外
            if (tlOslMode == TlOslMode.TL && index == 2) return false;
            if (tlOslMode == TlOslMode.OSL && (index == 0 || index == 1)) return false;
            // With no TL/OSL mode set, nothing counts as unknown, which matches
            // getNumParametersConsiderTlOslMode returning 0 for None.
            if (tlOslMode == TlOslMode.None) return false;

            // Reached by TLOSL for every index below the count and by TL or OSL for the other
            // indices. With GA in TL mode, indices 0, 1, 3 and 4 give true and index 2 gives
            // false, four in all, which is 5 − 1.
            return true; //既知パラメータでないので，当然含まれている
        }

        /// <summary>
        /// order番目の未知パラメータが，OTORのindexで言うと何番目にあたるか調べる．
        /// TLモードで考えた場合，0番目は0，1番目で1が返る．
        /// OSLモードでTLの部分を考える場合，0番目は2，1番目は3が返る．
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        public int getIndex(int order, TlOslMode tlOslMode)
        {
            // In TL mode the orders skip index 2, so orders 0,1,2 map to indices 0,1,3. In OSL
            // mode every order is shifted by 2.
            if (tlOslMode == TlOslMode.TL && order >= 2) return order + 1;
            // There is no bound check, so an order of getNumParametersConsiderTlOslMode(OSL) or
            // more maps past the model's last slot.
            if (tlOslMode == TlOslMode.OSL) return order + 2;
            // TLOSL and None pass the order through unchanged, and so do TL orders 0 and 1.
            return order;
        }

        /// <summary>
        /// 引数となるパラメータから，OTORpeakを作る．
        /// </summary>
        /// <param name="n0"></param>
        /// <param name="stimLightRelBrightness"></param>
        /// <param name="tempData"></param>
        /// <param name="stimLightData"></param>
        /// <returns></returns>
        public OTORPeak createPeakFtn(double n0, double stimLightRelBrightness, TempData tempData, StimLightData stimLightData)
        {
            // Each case below chooses one OTORPeak subclass and passes slots to it by position.
            // The slots passed per model match getNumParameters: OK1 and OK2 use 0, 1 and 2, GOK
            // and MOK add 3, GA adds 4, GA2 adds 5, and FI_sca and FI2 go up to 7.
            OTORPeak otorPeak;
            //励起光メモリ0では，閉じ込め律速が１．０
            double stimLightTrappingDim = stimLightRelBrightness * param[2].val;
            switch (kineticModel)
            {
                case OTORKineticModel.OK1:
                    otorPeak = new OTORPeak1OK(n0, param[0].val, param[1].val, stimLightTrappingDim, tempData, stimLightData);
                    break;
                case OTORKineticModel.OK2:
                    otorPeak = new OTORPeak2OK(n0, param[0].val, param[1].val, stimLightTrappingDim, tempData, stimLightData);
                    break;
                case OTORKineticModel.GOK:
                    otorPeak = new OTORPeakGOK(n0, param[0].val, param[1].val, stimLightTrappingDim, param[3].val, tempData, stimLightData);
                    break;
                case OTORKineticModel.MOK:
                    otorPeak = new OTORPeakMOK(n0, param[0].val, param[1].val, stimLightTrappingDim, param[3].val, tempData, stimLightData);
                    break;
                case OTORKineticModel.GA:

                    // GA passes slots 3 and 4 after the combined slot 2 value, and it is the first
                    // model whose peak takes two extra parameters.
                    otorPeak = new OTORPeakGA(n0, param[0].val, param[1].val, stimLightTrappingDim, param[3].val, param[4].val, tempData, stimLightData);
                    break;
                case OTORKineticModel.GA2:
                    otorPeak = new OTORPeakGA2(n0, param[0].val, param[1].val, stimLightTrappingDim, param[3].val, param[4].val, param[5].val, tempData, stimLightData);
                    break;
                case OTORKineticModel.FI_sca:
                    otorPeak = new OTORPeakFI(n0, param[0].val, param[1].val, stimLightTrappingDim, param[3].val, param[4].val, param[5].val, param[6].val, param[7].val, tempData, stimLightData);
                    break;
                case OTORKineticModel.FI2:
                    otorPeak = new OTORPeakFI2(n0, param[0].val, param[1].val, stimLightTrappingDim, param[3].val, param[4].val, param[5].val, param[6].val, param[7].val, tempData, stimLightData);
                    break;
                // An unlisted model builds the same FI peak as FI_sca, keeping this method in step
                // with getNumParameters' default of 8.
                default:
                    otorPeak = new OTORPeakFI(n0, param[0].val, param[1].val, stimLightTrappingDim, param[3].val, param[4].val, param[5].val, param[6].val, param[7].val, tempData, stimLightData);
                    break;
            }
            return otorPeak;
        }

        /// <summary>
        /// OTORPeak中のパラメータを調整する．
        /// OTORPeak.calc()を呼ぶと並列化しないといろいろ不都合があるため．
        /// </summary>
        public void adjustPeakFtn(OTORPeak otorPeak, double n0, double stimLightRelBrightness)
        {
            //励起光メモリ0では，閉じ込め律速が１．０
            double stimLightTrappingDim = stimLightRelBrightness * param[2].val;
            // Each case passes the same slots in the same order as the matching case in
            // createPeakFtn; a change to one switch needs the same change in the other, or an
            // updated peak would differ from a freshly built one.
            switch (kineticModel)
            {
                case OTORKineticModel.OK1:
                    otorPeak.setParameters(n0, param[0].val, param[1].val, stimLightTrappingDim);
                    break;
                case OTORKineticModel.OK2:
                    otorPeak.setParameters(n0, param[0].val, param[1].val, stimLightTrappingDim);
                    break;
                case OTORKineticModel.GOK:
                    otorPeak.setParameters(n0, param[0].val, param[1].val, stimLightTrappingDim, param[3].val);
                    break;
                case OTORKineticModel.MOK:
                    otorPeak.setParameters(n0, param[0].val, param[1].val, stimLightTrappingDim, param[3].val);
                    break;
                case OTORKineticModel.GA:
                    otorPeak.setParameters(n0, param[0].val, param[1].val, stimLightTrappingDim, param[3].val, param[4].val);
                    break;
                case OTORKineticModel.GA2:
                    otorPeak.setParameters(n0, param[0].val, param[1].val, stimLightTrappingDim, param[3].val, param[4].val, param[5].val);
                    break;
                case OTORKineticModel.FI_sca:
                    otorPeak.setParameters(n0, param[0].val, param[1].val, stimLightTrappingDim, param[3].val, param[4].val, param[5].val, param[6].val, param[7].val);
                    break;
                case OTORKineticModel.FI2:
                    otorPeak.setParameters(n0, param[0].val, param[1].val, stimLightTrappingDim, param[3].val, param[4].val, param[5].val, param[6].val, param[7].val);
                    break;
                // Same as FI_sca, matching the default branch of createPeakFtn.
                default:
                    otorPeak.setParameters(n0, param[0].val, param[1].val, stimLightTrappingDim, param[3].val, param[4].val, param[5].val, param[6].val, param[7].val);
                    break;
            }
        }

       

        /// <summary>
        /// 動力学モデルを変更した際に，既存パラメータの値をできるだけ使い回す．
        /// </summary>
        /// <param name="kineticModel"></param>
        public void changeKineticModel(OTORKineticModel kineticModel, Parameter editingExp)
        {
            // Choosing the current model again changes nothing, and editingExp is then not read.
            if (this.kineticModel != kineticModel)
            {
                // Snapshot taken before setDefault replaces the slots, so the old model and its
                // values stay readable as otor for the rest of the method.
                OTOR otor = new OTOR(this);
                this.kineticModel = kineticModel;
                // Every slot goes back to the new model's defaults first, so any slot the code
                // below does not touch ends up with the new model's default.
                this.setDefault();

                // Slots 0 to 2 are carried over for every change of model; some cases below then
                // shift or rescale them.
                param[0].setParameter(otor.param[0]);
                param[1].setParameter(otor.param[1]);
                param[2].setParameter(otor.param[2]);

                // FI_sca and FI2 use the same eight slots (createPeakFtn passes them identically),
                // so all of them are copied across unchanged.
                if ((otor.kineticModel == OTORKineticModel.FI_sca && this.kineticModel == OTORKineticModel.FI2) || (otor.kineticModel == OTORKineticModel.FI2 && this.kineticModel == OTORKineticModel.FI_sca))
                {
                    for (int i = 0; i < param.Length; i++) param[i].setParameter(otor.param[i]);
                }
                else
                {
                    // The outer switch is on the old model and the inner one on the new model,
                    // whose parameter shadows the field but now holds the same value. FI2 has no
                    // outer case, so moving from FI2 to anything but FI_sca keeps only slots 0 to
                    // 2.
                    switch (otor.kineticModel)
                    {
                        //---------変更前が1次
                        case OTORKineticModel.OK1:
                            switch (kineticModel)
                            {
                                case OTORKineticModel.OK2:
                                    // Applies the 0.5 offset between the OK1 and OK2 defaults to
                                    // the carried value; for example, an OK1 value of 1.5 becomes
                                    // 2.0.
                                    param[0].val = param[0].val + 0.5;
                                    break;

                                case OTORKineticModel.GOK:
                                    // b starts at 1.0, with minVal and maxVal set narrowly around
                                    // it at 0.95 and 1.2.
                                    param[3].val = 1.0;
                                    param[3].minVal = 0.95;
                                    param[3].maxVal = 1.2;
                                    break;
                                case OTORKineticModel.MOK:
                                    // Puts α just above its minVal; with the MOK default bound of
                                    // 1.0E-3 this gives 0.011.
                                    param[3].val = param[3].minVal + 0.01;
                                    break;
                                // GA, GA2, FI_sca and FI2 keep only the carried slots 0 to 2 and
                                // take their own defaults for the rest.
                                case OTORKineticModel.GA://一次から一般発展型
                                    //何もしない
                                    break;
                                case OTORKineticModel.GA2:
                                    //何もしない
                                    break;
                                case OTORKineticModel.FI_sca:
                                    //何もしない
                                    break;
                                case OTORKineticModel.FI2:
                                    break;
                            }
                            break;

                        //---------変更前が2次
                        case OTORKineticModel.OK2:
                            switch (kineticModel)
                            {
                                case OTORKineticModel.OK1:
                                    // Removes the OK2 offset, so 2.0 becomes 1.5.
                                    param[0].val = param[0].val - 0.5;
                                    break;
                                case OTORKineticModel.GOK:
                                    // Slots 1 and 2 are multiplied by the value of editingExp.
                                    // minVal and maxVal are set three decades either side of the
                                    // new value, and lowerVal and upperVal are widened to at least
                                    // six decades but never narrowed. For example, 1.0E17 times
                                    // 1.0E4 gives 1.0E21, with minVal 1.0E18 and maxVal 1.0E24.
                                    param[1].val = otor.param[1].val * editingExp.val;
                                    param[1].minVal = param[1].val / 1.0E3;
                                    param[1].maxVal = param[1].val * 1.0E3;
                                    param[1].lowerVal = Math.Min(param[1].lowerVal, param[1].val / 1.0E6);
                                    param[1].upperVal = Math.Max(param[1].upperVal, param[1].val * 1.0E6);
                                    param[2].val = otor.param[2].val * editingExp.val;
                                    param[2].minVal = param[2].val / 1.0E3;
                                    param[2].maxVal = param[2].val * 1.0E3;
                                    param[2].lowerVal = Math.Min(param[2].lowerVal, param[2].val / 1.0E6);
                                    param[2].upperVal = Math.Max(param[2].upperVal, param[2].val * 1.0E6);
                                    // b is set to 2.0 with range values 1.5 to 2.1, placing it
                                    // near second order.
                                    param[3].val = 2.0;
                                    param[3].minVal = 1.5;
                                    param[3].maxVal = 2.1;
                                    break;
                                case OTORKineticModel.MOK:
                                    // Uses a fixed factor of 1.0E7 rather than editingExp. minVal
                                    // goes five decades below and maxVal three decades above; for
                                    // example, 1.0E17 becomes 1.0E24, with minVal 1.0E19 and
                                    // maxVal 1.0E27.
                                    param[1].val = otor.param[1].val * 1.0E7;
                                    param[1].minVal = param[1].val / 1.0E5;
                                    param[1].maxVal = param[1].val * 1.0E3;
                                    param[1].lowerVal = Math.Min(param[1].lowerVal, param[1].val / 1.0E6);
                                    param[1].upperVal = Math.Max(param[1].upperVal, param[1].val * 1.0E6);
                                    param[2].val = otor.param[2].val * 1.0E7;
                                    param[2].minVal = param[2].val / 1.0E5;
                                    param[2].maxVal = param[2].val * 1.0E3;
                                    param[2].lowerVal = Math.Min(param[2].lowerVal, param[2].val / 1.0E6);
                                    param[2].upperVal = Math.Max(param[2].upperVal, param[2].val * 1.0E6);
                                    // Puts α just below its maxVal; with the MOK default bound of
                                    // 0.995 this gives 0.985.
                                    param[3].val = param[3].maxVal - 0.01;
                                    break;
                                case OTORKineticModel.GA://2次に対して一般発展型（準備中）
                                    // Removes the OK2 offset; the same is done for GA2, FI_sca and
                                    // FI2.
                                    param[0].val = param[0].val - 0.5;
                                    break;
                                case OTORKineticModel.GA2://2次に対して一般発展型（準備中）
                                    param[0].val = param[0].val - 0.5;
                                    break;
                                case OTORKineticModel.FI_sca:
                                    param[0].val = param[0].val - 0.5;
                                    break;
                                case OTORKineticModel.FI2:
                                    param[0].val = param[0].val - 0.5;
                                    break;
                            }
                            break;

                        //---------変更前がGOK
                        case OTORKineticModel.GOK:
                            switch (kineticModel)
                            {
                                case OTORKineticModel.OK1:
                                    // Only the carried slots 0 to 2 are kept.
                                    break;
                                case OTORKineticModel.OK2:
                                    param[0].val = param[0].val + 0.5;
                                    break;
                                case OTORKineticModel.MOK:
                                    // α is set to b − 1, so b = 1.5 gives 0.5; this is the inverse
                                    // of the MOK-to-GOK case, which adds 1.
                                    param[3].val = otor.param[3].val - 1.0;
                                    break;
                                case OTORKineticModel.GA:
                                    // Slot 3 gets 10 raised to (b − 2.2); b = 2.2 gives 1.0, and b
                                    // = 1.5 gives about 0.1995.
                                    param[3].val = Math.Pow(10, otor.param[3].val - 2.2);
                                    break;
                                case OTORKineticModel.GA2:
                                    param[3].val = Math.Pow(10, otor.param[3].val - 2.2);
                                    break;
                                case OTORKineticModel.FI_sca:
                                    //eをこの値にすると，従来モデルで言うRが0近辺になるのをなんとか防いだ．
                                    double logEta = Math.Pow(10, otor.param[3].val - 2.2);
                                    // The converted value is raised to at least the minVal that
                                    // setDefault gave slot 3 for the FI model, so a small b cannot
                                    // put slot 3 below its lower bound.
                                    if (logEta < param[3].minVal) logEta = param[3].minVal; //備忘録：こういう形でちゃんと使いましょうよ．
                                    param[3].val = logEta;
                                    break;
                                case OTORKineticModel.FI2:
                                    //eをこの値にすると，従来モデルで言うRが0近辺になるのをなんとか防いだ．
                                    double logEta2 = Math.Pow(10, otor.param[3].val - 2.2);
                                    if (logEta2 < param[3].minVal) logEta2 = param[3].minVal; //備忘録：こういう形でちゃんと使いましょうよ．
                                    param[3].val = logEta2;
                                    break;
                            }
                            break;

                        //---------変更前がMOK
                        case OTORKineticModel.MOK:
                            switch (kineticModel)
                            {
                                case OTORKineticModel.OK1:
                                    break;
                                case OTORKineticModel.OK2:
                                    // Reverses the OK2-to-MOK scaling by dividing by 1.0E7, with
                                    // the decade spans swapped (minVal three below, maxVal five
                                    // above); for example, 1.0E24 becomes 1.0E17, with minVal
                                    // 1.0E14 and maxVal 1.0E22.
                                    param[1].val = otor.param[1].val / 1.0E7;
                                    param[1].minVal = param[1].val /1.0E3;
                                    param[1].maxVal = param[1].val * 1.0E5;
                                    param[1].lowerVal = Math.Min(param[1].lowerVal, param[1].val / 1.0E6);
                                    param[1].upperVal = Math.Max(param[1].upperVal, param[1].val * 1.0E6);
                                    param[2].val = otor.param[2].val / 1.0E7;
                                    param[2].minVal = param[2].val / 1.0E3;
                                    param[2].maxVal = param[2].val * 1.0E5;
                                    param[2].lowerVal = Math.Min(param[2].lowerVal, param[2].val / 1.0E6);
                                    param[2].upperVal = Math.Max(param[2].upperVal, param[2].val * 1.0E6);
                                    break;
                                case OTORKineticModel.GOK:
                                    // b is set to α + 1, so α = 0.5 gives b = 1.5.
                                    param[3].val = otor.param[3].val + 1.0;
                                    break;
                                case OTORKineticModel.GA:
                                    // Same power-of-ten mapping as from GOK, applied to α; α = 0.5
                                    // gives 10^(−1.7), about 0.01995.
                                    param[3].val = Math.Pow(10, otor.param[3].val - 2.2);
                                    break;
                                case OTORKineticModel.GA2:
                                    param[3].val = Math.Pow(10, otor.param[3].val - 2.2);
                                    break;
                                case OTORKineticModel.FI_sca:
                                    //eをこの値にすると，従来モデルで言うRが0近辺になるのをなんとか防いだ．
                                    double logEta = Math.Pow(10, otor.param[3].val - 2.2);
                                    // Clamped to slot 3's new minVal, as in the GOK-to-FI case.
                                    if (logEta < param[3].minVal) logEta = param[3].minVal; //備忘録．．．
                                    param[3].val = logEta;
                                    break;
                                case OTORKineticModel.FI2:
                                    //eをこの値にすると，従来モデルで言うRが0近辺になるのをなんとか防いだ．
                                    double logEta2 = Math.Pow(10, otor.param[3].val - 2.2);
                                    if (logEta2 < param[3].minVal) logEta2 = param[3].minVal; //備忘録．．．
                                    param[3].val = logEta2;
                                    break;
                            }
                            break;
                        // Old model GA: slots 3 and 4 are either copied whole or converted into
                        // slot 3 alone, depending on the new model.
                        case OTORKineticModel.GA:
                            switch (kineticModel)
                            {
                                case OTORKineticModel.OK1:
                                    //変更前と共通なので何もしない．
                                    break;
                                case OTORKineticModel.OK2:
                                    // Adds the OK2 offset, so 1.5 becomes 2.0.
                                    param[0].val = param[0].val + 0.5;
                                    break;
                                case OTORKineticModel.GOK:
                                    // Uses the same 10^(x − 2.2) mapping on the old slot 3, then
                                    // clamps the result to at least the GOK minVal for b.
                                    double logEta = Math.Pow(10, otor.param[3].val - 2.2);
                                    if (logEta < param[3].minVal) logEta = param[3].minVal;
                                    param[3].val = logEta;
                                    break;
                                case OTORKineticModel.MOK:
                                    //変更前と共通なので何もしない．
                                    break;
                                case OTORKineticModel.GA2:
                                    // GA2 shares GA's meaning of slots 3 and 4, so they are copied
                                    // whole; slot 5 keeps the GA2 default for α.
                                    param[3].setParameter(otor.param[3]); //logEta
                                    param[4].setParameter(otor.param[4]); //logalpha
                                    break;
                                case OTORKineticModel.FI_sca:
                                    // FI_sca and FI2 receive GA's slots 3 and 4 whole, while slots
                                    // 5 to 7 keep their FI defaults.
                                    param[3].setParameter(otor.param[3]); //Nt
                                    param[4].setParameter(otor.param[4]); //mQ
                                    break;
                                case OTORKineticModel.FI2:
                                    param[3].setParameter(otor.param[3]); //Nt
                                    param[4].setParameter(otor.param[4]); //mQ
                                    break;
                            }
                            break;

                        // Old model GA2 behaves like GA, except that its slot 5 value is dropped
                        // every time, because each case here copies at most slots 3 and 4.
                        case OTORKineticModel.GA2:
                            switch (kineticModel)
                            {
                                case OTORKineticModel.OK1:
                                    break;
                                case OTORKineticModel.OK2:
                                    param[0].val = param[0].val + 0.5;
                                    break;
                                case OTORKineticModel.GOK:
                                    double logEta = Math.Pow(10, otor.param[3].val - 2.2);
                                    if (logEta < param[3].minVal) logEta = param[3].minVal;
                                    param[3].val = logEta;
                                    break;
                                case OTORKineticModel.MOK:
                                    break;
                                case OTORKineticModel.GA:
                                    // Going back to GA copies slots 3 and 4; the GA2-only α in
                                    // slot 5 is lost.
                                    param[3].setParameter(otor.param[3]);
                                    param[4].setParameter(otor.param[4]);
                                    break;
                                case OTORKineticModel.FI_sca:
                                    param[3].setParameter(otor.param[3]);
                                    param[4].setParameter(otor.param[4]);
                                    break;
                                case OTORKineticModel.FI2:
                                    param[3].setParameter(otor.param[3]);
                                    param[4].setParameter(otor.param[4]);
                                    break;
                            }
                            break;

                        // Old model FI_sca: only an OK2 target shifts slot 0, only a GOK target
                        // converts slot 3, and MOK, GA and GA2 keep just slots 0 to 2.
                        case OTORKineticModel.FI_sca:
                            switch (kineticModel)
                            {
                                case OTORKineticModel.OK1:
                                    break;
                                case OTORKineticModel.OK2:
                                    param[0].val = param[0].val + 0.5;
                                    break;
                                case OTORKineticModel.GOK:
                                    // Same mapping and clamp as from GA, reading FI_sca's slot 3.
                                    double logEta = Math.Pow(10, otor.param[3].val - 2.2);
                                    if (logEta < param[3].minVal) logEta = param[3].minVal;
                                    param[3].val = logEta;
                                    break;
                                case OTORKineticModel.MOK:
                                    break;
                                case OTORKineticModel.GA:
                                    break;
                                case OTORKineticModel.GA2:
                                    break;
                            }
                            break;
                    }
                }
            }
        }

        public string getKineticModelStr()
        {
            return getKineticModelStr(kineticModel);
        }

        /// <summary>
        /// These labels are displayed and also written to the XML "kind" attribute, and
        /// getKineticModel and setFromXML match against them; changing a label would stop files
        /// saved with the old label from loading as that model.
        /// </summary>
        public static string getKineticModelStr(OTORKineticModel km)
        {
            switch (km)
            {
                case OTORKineticModel.OK1:
                    return "1st order Kinetics";
                case OTORKineticModel.OK2:
                    return "2nd order Kinetics";
                case OTORKineticModel.GOK:
                    return "General order K.";
                case OTORKineticModel.MOK:
                    return "Mixed order K.";
                case OTORKineticModel.GA:
                    return "General Approx.";
                case OTORKineticModel.GA2:
                    return "General Approx.+";
                case OTORKineticModel.FI_sca:
                    return "Full Iteration";
                case OTORKineticModel.FI2:
                    return "Full Iteration 2";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Checks the labels one by one with exact, case-sensitive string equality.
        /// </summary>
        public static OTORKineticModel getKineticModel(string str)
        {
            if (str == getKineticModelStr(OTORKineticModel.OK1)) return OTORKineticModel.OK1;
            if (str == getKineticModelStr(OTORKineticModel.OK2)) return OTORKineticModel.OK2;
            if (str == getKineticModelStr(OTORKineticModel.FI_sca)) return OTORKineticModel.FI_sca;
            if (str == getKineticModelStr(OTORKineticModel.FI2)) return OTORKineticModel.FI2;
            if (str == getKineticModelStr(OTORKineticModel.GA)) return OTORKineticModel.GA;
            if (str == getKineticModelStr(OTORKineticModel.GA2)) return OTORKineticModel.GA2;
            if (str == getKineticModelStr(OTORKineticModel.GOK)) return OTORKineticModel.GOK;
            if (str == getKineticModelStr(OTORKineticModel.MOK)) return OTORKineticModel.MOK;

            // A label that matches nothing falls back to GA2; setFromXML instead keeps the current
            // model when it meets an unknown label.
            return OTORKineticModel.GA2;
        }


        /// <summary>
        /// Gives the model label and a CRLF, then each used parameter's own string appended
        /// directly, with no separator added here.
        /// </summary>
        public override string ToString()
        {
            string str = this.getKineticModelStr() + "\r\n";
            for (int i = 0; i < this.getNumParameters(); i++)
            {
                str = str + this.param[i];
            }
            return str;
        }

        /// <summary>
        /// Writes a "trap" element whose "kind" attribute is the model label, with one child per
        /// used slot; all used slots are written regardless of TL/OSL mode, so setFromXML infers
        /// TLOSL for what this writes.
        /// </summary>
        public XmlElement ToXML(XmlDocument doc)
        {
            XmlElement trapElement = doc.CreateElement("trap");
            trapElement.SetAttribute("kind", this.getKineticModelStr());

            for (int i = 0; i < this.getNumParameters(); i++)
            {
                trapElement.AppendChild(this.param[i].ToXML(doc));
            }
            return trapElement;
        }

        public void setFromXML(XmlElement trapElement)
        {
            // Reads the first attribute by position rather than by the name "kind"; this works for
            // elements from ToXML, which sets only that one attribute. An unmatched label leaves
            // kineticModel unchanged.
            string kineticModelStr = trapElement.Attributes[0].InnerText;
            if (kineticModelStr.Equals(getKineticModelStr(OTORKineticModel.OK1)))
            {
                kineticModel = OTORKineticModel.OK1;
            }
            else if (kineticModelStr.Equals(getKineticModelStr(OTORKineticModel.OK2)))
            {
                kineticModel = OTORKineticModel.OK2;
            }
            else if (kineticModelStr.Equals(getKineticModelStr(OTORKineticModel.GOK)))
            {
                kineticModel = OTORKineticModel.GOK;
            }
            else if (kineticModelStr.Equals(getKineticModelStr(OTORKineticModel.MOK)))
            {
                kineticModel = OTORKineticModel.MOK;
            }
            else if (kineticModelStr.Equals(getKineticModelStr(OTORKineticModel.GA)))
            {
                kineticModel = OTORKineticModel.GA;
            }
            else if (kineticModelStr.Equals(getKineticModelStr(OTORKineticModel.GA2)))
            {
                kineticModel = OTORKineticModel.GA2;
            }
            else if (kineticModelStr.Equals("General Approx.2"))
            {
                // Two further label spellings besides the current GA2 label are also read as GA2.
                kineticModel = OTORKineticModel.GA2;
            }
            else if (kineticModelStr.Equals("General Approx+"))
            {
                kineticModel = OTORKineticModel.GA2;
            }
            else if (kineticModelStr.Equals(getKineticModelStr(OTORKineticModel.FI_sca)))
            {
                kineticModel = OTORKineticModel.FI_sca;
            }
            else if (kineticModelStr.Equals(getKineticModelStr(OTORKineticModel.FI2)))
            {
                kineticModel = OTORKineticModel.FI2;
            }

            //なんとデフォルト設定しておかないといけなかった！！
            setDefault();

            // Only direct child elements named "parameter" are taken, in document order, and that
            // order decides which slot each node fills.
            XmlNodeList nodeList = trapElement.SelectNodes("parameter");
            // The TL/OSL mode is not stored in the XML and is inferred from how many parameter
            // nodes there are. With GA (5 parameters), 5 nodes means TLOSL, 4 means TL and 3 means
            // OSL. Any other count keeps None, which getIndex maps straight through, so more
            // than 8 nodes would run past the end of param.
            TlOslMode tlOslMode = TlOslMode.None;
            if (nodeList.Count == this.getNumParameters())
            {
                tlOslMode = TlOslMode.TLOSL;
            }
            else if (nodeList.Count == this.getNumParameters() - 1)
            {
                tlOslMode = TlOslMode.TL;
            }
            else if (nodeList.Count == this.getNumParameters() - 2)
            {
                tlOslMode = TlOslMode.OSL;
            }

            for (int i = 0; i < nodeList.Count; i++)
            {
                // The i-th stored node is placed at its OTOR index. In TL mode index 2 is skipped,
                // so nodes 0,1,2,3 go to 0,1,3,4. In OSL mode indices 0 and 1 are skipped, so
                // nodes 0,1 go to 2,3.
                int order = getIndex(i, tlOslMode);
                // Each node updates the Parameter already in its slot, which setDefault has just
                // created, rather than replacing it.
                param[order].setFromXML((XmlElement)nodeList.Item(i));
            }
        }
    }
}
