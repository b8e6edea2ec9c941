/*
 * Wraps a six-byte hardware address and builds its colon-separated hex text once, in the
 * constructor. For example, bytes 0A 1B 2C 3D 4E 5F become "0A:1B:2C:3D:4E:5F".
 */
using RennoVex;
using RennoVex.Devices;
using RennoVex.Utils;
using System;


namespace RennoVex.Internal.SytavanSoul {

	public class SoulMacAddress {

		private string m_stringValue;
		private byte[] m_rawBytes = new byte[6];

		public SoulMacAddress(byte[] rawData){
			if(rawData.Length == 6){
				// The caller's array is stored as given, so RawBytes returns that same instance.
				m_rawBytes = rawData;
				m_stringValue = BitConverter.ToString(rawData).Replace("-",":");
			}
			else {
				throw new InvalidOperationException("Soul mac address bytes MUST be len=" + 6);
			}
		}

		//************************************************************************************
		
		public byte[] RawBytes{
			get { return m_rawBytes; }
		}
		
		//************************************************************************************

		public override string ToString(){
			return m_stringValue;
		}
	}

}
