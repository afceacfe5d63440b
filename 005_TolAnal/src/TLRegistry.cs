/*
 * Keeps the user's temperature, view and optimization settings and recently used file paths in the
 * current user's registry, under Software\QUANOVAN_TLD\TL/OSL Analyzer, with one subkey per group.
 * The constructor fills each public settings object from the registry and keeps the field defaults
 * wherever a key is missing. saveAll writes every group back and creates keys as needed. Booleans
 * are stored as the text "True" or "False" and compared as strings on reading, while numbers are
 * parsed with Convert. BaseFileName holds the default file paths and keeps the recent-project list
 * in most-recent-first order.
 */
using System;
using Microsoft.Win32;

using TlOslFtn;
using Optimize;

namespace TolAnal {
    public class TLRegistry {
        public TempProtocol tempProtocol = 
            new TempProtocol(true, 10, true, 300, 600);
        public OptimaProtocol optimaProtocol = new OptimaProtocol();
        public ViewProtocol viewProtocol = new ViewProtocol();
        public BaseFileName baseFileName = new BaseFileName();

        /// <summary>
        /// Reads each group in turn, and ReadOptimaProtocol also loads the simplex settings. Each
        /// reader returns quietly when its key is missing, leaving the defaults above in place.
        /// </summary>
        public TLRegistry() {
            ReadTempProtocol();
            ReadViewProtocol();
            ReadOptimaProtocol();
            ReadBaseFileName();
        }

        /// <summary>
        /// Every save opens Software for writing and creates any missing key on the way, so the
        /// first save builds the whole tree.
        /// </summary>
        public void saveAll() {
            SaveTempProtocol();
            SaveOptimaProtocol();
            SaveViewProtocol();
            SaveBaseFileName();
        }

        private void SaveViewProtocol() {
            // Each parent key is closed as soon as its child is opened; the child handle stays
            // usable on its own.
            RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey("Software", true);
            RegistryKey quanovanKey = softwareKey.CreateSubKey("QUANOVAN_TLD");
            softwareKey.Close();
            RegistryKey pkgKey = quanovanKey.CreateSubKey("TL/OSL Analyzer");
            quanovanKey.Close();
            RegistryKey protocolKey = pkgKey.CreateSubKey("View Protocol");
            pkgKey.Close();

            // SetValue stores a bool through its ToString form, "True" or "False", which is the
            // exact text the matching reader compares against.
            protocolKey.SetValue("Show Data", viewProtocol.showData);
            protocolKey.SetValue("Show Temperature Graph", viewProtocol.showTempGraph);
            protocolKey.SetValue("Show Each Trap Graph", viewProtocol.showEachTrapGraph);
            protocolKey.SetValue("Fill Each Trap Graph", viewProtocol.fillEachTrapGraph);
            protocolKey.SetValue("Show Sum Graph", viewProtocol.showSumGraph);
            protocolKey.Close();
        }
        private void ReadViewProtocol() {
            RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey("Software");
            RegistryKey quanovanKey = softwareKey.OpenSubKey("QUANOVAN_TLD");
            softwareKey.Close();
            // A missing key at any level leaves the current view settings untouched.
            if (quanovanKey==null) return;
            RegistryKey pkgKey = quanovanKey.OpenSubKey("TL/OSL Analyzer");
            quanovanKey.Close();
            if (pkgKey==null) return;
            RegistryKey protocolKey = pkgKey.OpenSubKey("View Protocol");
            pkgKey.Close();
            if (protocolKey==null) {
                return;
            } else try {
                // A missing value comes back null and compares unequal to "True", so it reads as
                // false.
                viewProtocol.showData = ((string)protocolKey.GetValue("Show Data")=="True")?true:false;
                viewProtocol.showTempGraph = ((string)protocolKey.GetValue("Show Temperature Graph")=="True")?true:false;
                viewProtocol.showEachTrapGraph = ((string)protocolKey.GetValue("Show Each Trap Graph")=="True")?true:false;
                viewProtocol.fillEachTrapGraph = ((string)protocolKey.GetValue("Fill Each Trap Graph")=="True")?true:false;
                viewProtocol.showSumGraph = ((string)protocolKey.GetValue("Show Sum Graph")=="True")?true:false;
            } catch {
            } finally {
                protocolKey.Close();
            }
        }
        private void SaveTempProtocol() {
            RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey("Software", true);
            RegistryKey quanovanKey = softwareKey.CreateSubKey("QUANOVAN_TLD");
            softwareKey.Close();
            RegistryKey pkgKey = quanovanKey.CreateSubKey("TL/OSL Analyzer");
            quanovanKey.Close();
            RegistryKey protocolKey = pkgKey.CreateSubKey("Temperature Protocol");
            pkgKey.Close();

            protocolKey.SetValue("Absolute Degree", tempProtocol.isAbsolute);
            protocolKey.SetValue("Heating Rate", tempProtocol.beta);
            protocolKey.SetValue("Fixed Range", tempProtocol.isFixedRange);
            protocolKey.SetValue("Initial Temperature", tempProtocol.tempStart);
            protocolKey.SetValue("Terminal Temperature", tempProtocol.tempEnd);
            protocolKey.Close();
        }
        private void ReadTempProtocol() {
            RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey("Software");
            RegistryKey quanovanKey = softwareKey.OpenSubKey("QUANOVAN_TLD");
            softwareKey.Close();
            if (quanovanKey==null) return;
            RegistryKey pkgKey = quanovanKey.OpenSubKey("TL/OSL Analyzer");
            quanovanKey.Close();
            if (pkgKey==null) return;
            RegistryKey tempProtocolKey = pkgKey.OpenSubKey("Temperature Protocol");
            pkgKey.Close();
            if (tempProtocolKey==null) {
                return;
            } else try {
                tempProtocol.isAbsolute = ((string)tempProtocolKey.GetValue("Absolute Degree")=="True")?true:false;
                tempProtocol.beta = Convert.ToDouble(tempProtocolKey.GetValue("Heating Rate"));
                tempProtocol.isFixedRange = ((string)tempProtocolKey.GetValue("Fixed Range")=="True")?true:false;
                // A missing temperature also converts to 0 and is then raised to its lower limit
                // below.
                tempProtocol.tempStart = Convert.ToDouble(tempProtocolKey.GetValue("Initial Temperature"));
                tempProtocol.tempEnd = Convert.ToDouble(tempProtocolKey.GetValue("Terminal Temperature"));
            } catch {
    //              in case of reading error
            } finally {
                // Running in finally keeps the limits even after a failed read: start stays within
                // 10 to 400, end within 100 to 1000, and end at least 10 above start. Example:
                // start 400 and end 300 gives end 410; if both values are missing, 0 and 0 become
                // 10 and 100. None of this runs when a key is missing, so the defaults are kept as
                // given.
                if (tempProtocol.tempStart<10) tempProtocol.tempStart = 10;
                if (tempProtocol.tempStart>400) tempProtocol.tempStart = 400;
                if (tempProtocol.tempEnd<100) tempProtocol.tempEnd = 100;
                if (tempProtocol.tempEnd>1000) tempProtocol.tempEnd = 1000;
                if (tempProtocol.tempStart>(tempProtocol.tempEnd-10))
                    tempProtocol.tempEnd = (tempProtocol.tempStart+10);
                tempProtocolKey.Close();
            }
        }

        /// <summary>
        /// ReadOptimaProtocol matches the subkey name "Optimazation Protocol" character for
        /// character, so renaming it in one place strands the stored settings.
        /// </summary>
        private void SaveOptimaProtocol() {
            RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey("Software", true);
                RegistryKey quanovanKey = softwareKey.CreateSubKey("QUANOVAN_TLD");
                softwareKey.Close();
                RegistryKey pkgKey = quanovanKey.CreateSubKey("TL/OSL Analyzer");
                quanovanKey.Close();
                RegistryKey optimalKey = pkgKey.CreateSubKey("Optimazation Protocol");
                pkgKey.Close();
                optimalKey.SetValue("Internal Loop", optimaProtocol.InternalLoop);
                optimalKey.SetValue("Grid Number", optimaProtocol.GridNumber);
                optimalKey.SetValue("Random Loop", optimaProtocol.RandomLoop);
                optimalKey.SetValue("Step Size", optimaProtocol.StepSize);
                optimalKey.SetValue("Tolerance", optimaProtocol.Tolerance);
                // On reading, only the strings "Simplex", "Hessian" and "Both" are recognised
                // here.
                optimalKey.SetValue("Optimization Method", optimaProtocol.optimaMethod);
                optimalKey.Close();
            SaveSimplexProtocol();
        }
        private void SaveSimplexProtocol() {
            SimplexProtocol simplexProtocol = optimaProtocol.simplexProtocol;

            RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey("Software", true);
                RegistryKey quanovanKey = softwareKey.CreateSubKey("QUANOVAN_TLD");
                softwareKey.Close();
                RegistryKey pkgKey = quanovanKey.CreateSubKey("TL/OSL Analyzer");
                quanovanKey.Close();
                RegistryKey optimalKey = pkgKey.CreateSubKey("Simplex Protocol");
                pkgKey.Close();
                optimalKey.SetValue("Internal Loop", simplexProtocol.InternalLoop);
                optimalKey.SetValue("Tolerance", simplexProtocol.Tolerance);
                optimalKey.SetValue("Expansion Factor", simplexProtocol.ExpFactor);
                optimalKey.SetValue("Contraction Factor", simplexProtocol.ConFactor);
                optimalKey.SetValue("Percentage Initial Coef.", simplexProtocol.PrcntInitCoef);
                optimalKey.Close();
        }

        private void ReadOptimaProtocol() {
            RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey("Software");
            RegistryKey quanovanKey = softwareKey.OpenSubKey("QUANOVAN_TLD");
            softwareKey.Close();
            if (quanovanKey==null) return;
            RegistryKey pkgKey = quanovanKey.OpenSubKey("TL/OSL Analyzer");
            quanovanKey.Close();
            if (pkgKey==null) return;
            RegistryKey optimalKey = pkgKey.OpenSubKey("Optimazation Protocol");
            pkgKey.Close();
            if (optimalKey==null) {
                return;
            } else try {
                // Integer values missing from the key convert from null to 0.
                optimaProtocol.InternalLoop = Convert.ToInt32(optimalKey.GetValue("Internal Loop"));
                optimaProtocol.GridNumber = Convert.ToInt32(optimalKey.GetValue("Grid Number"));
                optimaProtocol.RandomLoop = Convert.ToInt32(optimalKey.GetValue("Random Loop"));
                optimaProtocol.StepSize = Convert.ToDouble(optimalKey.GetValue("Step Size"));
                optimaProtocol.Tolerance = Convert.ToDouble(optimalKey.GetValue("Tolerance"));
                // An unrecognised or missing method name leaves the current method unchanged.
                switch ((string)optimalKey.GetValue("Optimization Method")) {
                    case "Simplex": optimaProtocol.optimaMethod = OptimaMethod.Simplex; break;
                    case "Hessian": optimaProtocol.optimaMethod = OptimaMethod.Hessian; break;
                    case "Both": optimaProtocol.optimaMethod = OptimaMethod.Both; break;
                    default: break;
                }

                // The simplex loop count and tolerance are copied from the optimization values, so
                // after loading they always match them.
                optimaProtocol.simplexProtocol.InternalLoop = optimaProtocol.InternalLoop;
                optimaProtocol.simplexProtocol.Tolerance = optimaProtocol.Tolerance;
                // Simplex settings are read only from this call inside the try block, so they are
                // skipped when a value above fails to convert.
                ReadSimplexProtocol();
            } catch {
            } finally {
                optimalKey.Close();
            }
        }
        private void ReadSimplexProtocol() {
            SimplexProtocol simplexProtocol = optimaProtocol.simplexProtocol;

            RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey("Software");
            RegistryKey quanovanKey = softwareKey.OpenSubKey("QUANOVAN_TLD");
            softwareKey.Close();
            if (quanovanKey==null) return;
            RegistryKey pkgKey = quanovanKey.OpenSubKey("TL/OSL Analyzer");
            quanovanKey.Close();
            if (pkgKey==null) return;
            RegistryKey optimalKey = pkgKey.OpenSubKey("Simplex Protocol");
            pkgKey.Close();
            if (optimalKey==null) {
                return;
            } else try {
                simplexProtocol.ExpFactor = Convert.ToDouble(optimalKey.GetValue("Expansion Factor"));
                simplexProtocol.ConFactor = Convert.ToDouble(optimalKey.GetValue("Contraction Factor"));
                simplexProtocol.PrcntInitCoef = Convert.ToDouble(optimalKey.GetValue("Percentage Initial Coef."));
            } catch {
    //          in case of reading error
            } finally {
                optimalKey.Close();
            }
        }

        private void SaveBaseFileName() {
            RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey("Software", true);
                RegistryKey quanovanKey = softwareKey.CreateSubKey("QUANOVAN_TLD");
                softwareKey.Close();
                RegistryKey pkgKey = quanovanKey.CreateSubKey("TL/OSL Analyzer");
                quanovanKey.Close();
                RegistryKey baseFileKey = pkgKey.CreateSubKey("Base File");
                pkgKey.Close();
                // RegistryKey.SetValue throws on a null value, so these three paths must not be
                // null when saving.
                baseFileKey.SetValue("Latest Data File", baseFileName.latestDataFileName);
                baseFileKey.SetValue("Latest Project File", baseFileName.latestProjectFileName);
                baseFileKey.SetValue("Latest Material File", baseFileName.latestMaterialFileName);
                // Only paths whose directory still exists are written, renumbered from 1 without
                // gaps. Slots left over from an earlier, longer list are deleted.
                int savedCount = 0;
                for (int i=0; i<baseFileName.recentProjectFileNameArray.Length; i++) {
                    string fileName =
                        baseFileName.recentProjectFileNameArray[i];
                    if (isExistDir(fileName)) {
                        baseFileKey.SetValue("Recent Project File "+(++savedCount), fileName);
                    }
                }
                // Example: ten slots with seven surviving paths write entries 1 to 7 and delete
                // entries 8 to 10. The false argument stops DeleteValue from throwing when an
                // entry is absent.
                while (savedCount < baseFileName.recentProjectFileNameArray.Length)
                    baseFileKey.DeleteValue("Recent Project File "+(++savedCount), false);
                baseFileKey.Close();
        }
        private void ReadBaseFileName() {
            RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey("Software");
            RegistryKey quanovanKey = softwareKey.OpenSubKey("QUANOVAN_TLD");
            softwareKey.Close();
            if (quanovanKey==null) return;
            RegistryKey pkgKey = quanovanKey.OpenSubKey("TL/OSL Analyzer");
            quanovanKey.Close();
            if (pkgKey==null) return;
            RegistryKey baseFileKey = pkgKey.OpenSubKey("Base File");
            pkgKey.Close();
            if (baseFileKey==null) {
                return;
            } else try {
                string value;
                // The latest project path is assigned through its property, which also pushes it
                // to the front of the recent list before that list is read below.
                if ((value = (string)baseFileKey.GetValue("Latest Data File")) != null) {
                    baseFileName.latestDataFileName = value;
                }
                if ((value = (string)baseFileKey.GetValue("Latest Project File")) != null) {
                    baseFileName.latestProjectFileName = value;
                }
                if ((value = (string)baseFileKey.GetValue("Latest Material File")) != null) {
                    baseFileName.latestMaterialFileName = value;
                }
                // Stored entries fill the list from slot 0 in order, skipping those whose
                // directory is gone. Slots past appendCount keep their earlier contents, such as
                // the latest project placed in slot 0 just above.
                int appendCount = 0;
                for (int i=0; i<baseFileName.recentProjectFileNameArray.Length; i++) {
                    string fileName =
                        (string)baseFileKey.GetValue("Recent Project File "+(i+1));
                    if (fileName!=null && isExistDir(fileName)) {
                        baseFileName.recentProjectFileNameArray[appendCount++] =
                            fileName;
                    }
                }
            } catch {
    //              in case of reading error
            } finally {
                baseFileKey.Close();
            }
        }
        /// <summary>
        /// Checks only that the path's directory exists, not the file, so a deleted file in a
        /// folder that still exists counts; a null or empty path fails.
        /// </summary>
        private static bool isExistDir(string value) {
            if (value!="" && value!=null &&
                System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(value))) {
                return true;
            } else {
                return false;
            }
        }
    }

    /// <summary>
    /// Holds the last used data, material and project paths with fixed defaults, plus a ten-slot
    /// recent project list kept most recent first.
    /// </summary>
    public class BaseFileName {
        public string latestDataFileName = @"D:\TL Analyzer\GlowData\glow1.tld";
        public string latestMaterialFileName = @"D:\TL Analyzer\Material\material1.tlm";
        /// <summary>
        /// The field initializer bypasses the setter, so this default path is not added to the
        /// recent list.
        /// </summary>
        private string __latestProjectFileName = @"D:\TL Analyzer\Project\prj1.tlp";
        /// <summary>
        /// Assigning a path also moves it to the front of the recent list.
        /// </summary>
        public string latestProjectFileName {
            get { return __latestProjectFileName; }
            set {
                this.__latestProjectFileName = value;
                appendRecentProjectFileNameArray(value);
            }
        }
        public string[] recentProjectFileNameArray = new string[10];
        /// <summary>
        /// Builds the new list in a scratch array: the new path first, then the old entries in
        /// order, leaving out case-insensitive matches of it. Only the first nine old slots are
        /// read, so the last old entry always falls off. Example: [A, B, C, null, ...] plus "b"
        /// gives [b, A, C, null, ...]; null slots are copied as they are.
        /// </summary>
        public void appendRecentProjectFileNameArray(string projectFileName) {
            string[] tmp = new String[recentProjectFileNameArray.Length];

            tmp[0] = projectFileName;
            int newIndex=1;
            for (int i=1; i<recentProjectFileNameArray.Length; i++) {
                if (string.Compare(projectFileName,
                        recentProjectFileNameArray[i-1], true)!=0) {
                    tmp[newIndex++] = recentProjectFileNameArray[i-1];
                }
            }
            for (int i=0; i<recentProjectFileNameArray.Length; i++) {
                recentProjectFileNameArray[i] = tmp[i];
            }
        }
    }
}
