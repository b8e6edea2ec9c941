/*
 * Records per robot which macro version was last written, as a small text file named after the
 * robot identifier under Unity's persistent data path. NeedsReinitializing reads that file and
 * compares it with kVersion, and UpdateMacroVersion overwrites the file with kVersion.
 */
using System;
using System.IO;
using RennoVex.Utils;

namespace RennoVex.Internal.Persistence
{
    public class MacroVersionPersistence
    {
        public static readonly int kVersion = 1;

        public static bool NeedsReinitializing(Robot robot) {
            int oldVersion = 0;
            string filePath = GetFullFilenameFromUuid(robot.Identifier);
            DLog.Info("Unpersisting " + filePath);
            if (File.Exists(filePath)) {
                using (StreamReader reader = new StreamReader(filePath)) {
                    string data = reader.ReadToEnd();
                    DLog.Info("Unpersisted: " + data);
                    // Convert.ToInt32 throws a FormatException if the file holds anything other
                    // than an integer.
                    oldVersion = Convert.ToInt32(data);
                }
            }

            // A missing file leaves oldVersion at 0, so with kVersion 1 this returns true. After
            // UpdateMacroVersion writes "1", 1 > 1 is false.
            return kVersion > oldVersion;
        }

        public static void UpdateMacroVersion(Robot sytavan) {
            string fileName = GetFullFilenameFromUuid(sytavan.Identifier);
            DLog.Info("Writing Local Macro Version " + fileName);
            string version = Convert.ToString(kVersion);
            StreamWriter writer = new StreamWriter(fileName);
            writer.Write(version);
            writer.Close();
        }

        private static string GetFullFilenameFromUuid(string uuid) {
            return Path.Combine(UnityEngine.Application.persistentDataPath, uuid + ".MacroVersion");
        }
    }
}
