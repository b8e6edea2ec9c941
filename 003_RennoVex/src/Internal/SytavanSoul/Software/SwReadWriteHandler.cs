/*
 * Keeps each robot's soul as a byte file named by the robot's identifier under Unity's persistent
 * data path. Read publishes the in-memory soul through ReadSoul. Write serializes the soul and
 * skips the disk when the bytes match the last ones written; otherwise it bumps the commit count
 * and saves. WroteSoul fires in both cases. ResetSoul swaps in the default soul, writes it and
 * then announces it.
 */
using System;
using System.IO;
using RennoVex.Utils;
using UnityEngine;

namespace RennoVex.Internal.SytavanSoul.Software
{
    public class SwReadWriteHandler : IReadWriteHandler
    {
        /// <summary>
        /// Files are named "&lt;uuid&gt;.soul".
        /// </summary>
        const string kFileExtension = "soul";
        
        /// <summary>
        /// When a soul is read
        /// </summary>
        private ReadSoulDelegate _readSoulInvoker;
        
        /// <summary>
        /// When a soul is written
        /// </summary>
        private WroteSoulDelegate _wroteSoulInvoker;
        
        private ReincarnateCompletedDelegate _reincarnateCompletedInvoker;
        
        /// <summary>
        /// When a soul is read
        /// </summary>
        public event ReadSoulDelegate   ReadSoul
        {
            add { _readSoulInvoker += value; }
            remove { _readSoulInvoker -= value; }
        }
        
        /// <summary>
        /// When a soul is written
        /// </summary>
        public event WroteSoulDelegate  WroteSoul
        {
            add { _wroteSoulInvoker += value; }
            remove { _wroteSoulInvoker -= value; }
        }

        public event ReincarnateCompletedDelegate ReincarnateCompleted
        {
            add { _reincarnateCompletedInvoker += value; }
            remove { _reincarnateCompletedInvoker -= value; }
        }
        
        private Sytavan _sytavan;
        private SoulManager _privateSoulManager;
        /// <summary>
        /// Bytes of the last soul saved by Write; null until the first Write, so that first call
        /// always reaches the disk.
        /// </summary>
        private byte[] _lastWrittenSoulBytes = null;

        public SwReadWriteHandler(Sytavan sytavan)
        {
            _sytavan = sytavan;
            _privateSoulManager = (SoulManager)_sytavan.SoulManager;
        }

        static string GetFilename(string uuid)
        {
            // Example: uuid "abc" maps to abc.soul inside the persistent data path.
            return Path.Combine(Application.persistentDataPath, uuid + "." + kFileExtension);
        }

        public static byte[] ReadPersistentSoul(string uuid)
        {
            string filename = GetFilename(uuid);
            byte[] rawSoul = null;
            // A missing file is filled from the default soul so the next read finds it; this
            // static path does not touch any instance's snapshot.
            if (File.Exists(filename))
            {
                rawSoul = File.ReadAllBytes(filename);
                DLog.Verbose ("Read persistent soul. " + uuid + " " + BitConverter.ToString (rawSoul));
            } 
            else
            {
                rawSoul = Soul.DefaultS2Soul(). ToByteArray ();
                WritePersistentSoul (uuid, rawSoul);
                DLog.Verbose ("Persistenting default soul. " + uuid);
            }
            return rawSoul;            
        }

        private static void WritePersistentSoul(string uuid, byte[] rawSoul)
        {
            DLog.Verbose("Writing persistent soul. " + uuid + " " + BitConverter.ToString(rawSoul));
            File.WriteAllBytes(GetFilename(uuid), rawSoul);
        }
        
        /// <summary>
        /// Read the latest soul from memory.
        /// </summary>
        public void Read()
        {
            // Publishes the soul held in memory; the file is not read here.
            DLog.Verbose("Read: " + _privateSoulManager.Soul.ToString());
            
            if (_readSoulInvoker != null)
            {
                _readSoulInvoker(_sytavan, _privateSoulManager.Soul);
            }
        }
        
        /// <summary>
        /// Write a soul to memory.
        /// </summary>
        /// <param name="soul">Soul.</param>
        public void Write(Soul soul)
        {
            bool shouldUpdate = true;
            // A soul whose bytes equal the last saved bytes is not written again.
            if( _lastWrittenSoulBytes != null)
            {
                var bytes = soul.ToByteArray();
                var isSame =  BitUtils.ByteArrayEqual(bytes, _lastWrittenSoulBytes);
                if (isSame)
                {
                    shouldUpdate = false;
                }
            }

            if (shouldUpdate)
            {

                // Incremented only for writes that reach disk, and before the snapshot so the
                // snapshot holds the new count.
                soul.NumberOfCommits += 1;
                _lastWrittenSoulBytes = soul.ToByteArray();

                WritePersistentSoul(_sytavan.Identifier, _lastWrittenSoulBytes);

            }

            // Raised with true even when the write was skipped as unchanged.
            if (_wroteSoulInvoker != null)
            {
                _wroteSoulInvoker(_sytavan, true);
            }
        }
        
        /// <summary>
        /// resets the soul back to the 'default' state
        /// </summary>
        public void ResetSoul()
        {
            // The default is persisted, announced through Read, and then passed to the manager's
            // WriteSoul.
            _privateSoulManager.Soul = Soul.DefaultS2Soul();
            Write(_privateSoulManager.Soul);
            Read();

            _sytavan.SoulManager.WriteSoul();
        }

        /// <summary>
        /// saves the super secret flags
        /// </summary>
        /// <param name="bankArray">Bank array.</param>
        public void SaveSuperSecretFlags(UInt64[] bankArray)
        {
            // Exactly four banks are required; a null array throws on Length, and any other length
            // logs and returns with the soul unchanged.
            if ( bankArray.Length != 4 )
            {
                DLog.Error("Secret flags write failed, length mismatch");
                return;
            }

            _privateSoulManager.Soul.SuperSecretBitMask1 = bankArray[0];
            _privateSoulManager.Soul.SuperSecretBitMask2 = bankArray[1];
            _privateSoulManager.Soul.SuperSecretBitMask3 = bankArray[2];
            _privateSoulManager.Soul.SuperSecretBitMask4 = bankArray[3];
            
            // When the masks already match the saved bytes, Write's duplicate check skips the
            // disk.
            Write(_privateSoulManager.Soul);
        }
        
        /// <summary>
        /// writes the modifiers into the soul
        /// </summary>
        /// <param name="soul">Soul.</param>
        public void WriteModifiers(Soul soul)
        {
            DLog.Verbose("Write: " + soul.ModifierValues.ToString());
            // Only the modifiers are copied into the current soul; nothing is written to disk
            // here.
            _privateSoulManager.Soul.ModifierValues = soul.ModifierValues;
            
            if (_wroteSoulInvoker != null)
            {
                _wroteSoulInvoker(_sytavan, true);
            }
            
            
        }

        public void Reincarnate()
        {
            // Only raises ReincarnateCompleted; no soul state changes here.
            if (_reincarnateCompletedInvoker != null)
            {
                _reincarnateCompletedInvoker(_sytavan);
            }
        }
    }
}
