/*
 * Builds a fingerprint of five machine components: operating system, processor, BIOS, motherboard
 * and system-drive volume. The parameterless constructor reads them through WMI and keeps each as
 * raw concatenated text plus a SHA HashBuilder of that text. The other constructors rebuild an
 * instance from stored values, given either raw or as hash text. CompareTo and
 * CompareToReactivation count how many of the five components equal the supplied values and need 4
 * or 3 matches. Every matched component is ORed into NotChangedComponent, which is never cleared,
 * so the flags accumulate across calls.
 */
using System;
using System.Management;
using System.Text;
using System.Diagnostics;

using SelnoRia.CryptWizard;

namespace SelnoRia.Activation {
	public class PcData {
		/// <summary>
		/// Only ever ORed, so a component that matched in any earlier comparison stays flagged.
		/// </summary>
		private NotChangedComponents m_notChangedComponent;

		public NotChangedComponents NotChangedComponent {
			get { return m_notChangedComponent; }
		}

		#region members
		/// <summary>
		/// An empty raw field tells the property getters to fall back to the hash text.
		/// </summary>
		private string m_system = "";
		private HashBuilder m_systemHash;

		private string m_processor = "";
		private HashBuilder m_processorHash;

		private string m_motherboard = "";
		private HashBuilder m_motherboardHash;

		private string m_bios = "";
		private HashBuilder m_biosHash;

		private string m_hdd = "";
		private HashBuilder m_hddHash;

		private string m_registeredUser = "";
		private string m_organization = "";

		#endregion
		#region constructors

		public PcData() {
			InitComputerParams();
		}

		/// <summary>
		/// With hashValue true, the strings are treated as hash text, and the raw fields stay
		/// empty. With false, raw text is kept and the hash fields stay null, so only the raw
		/// comparison branch can be used.
		/// </summary>
		public PcData(string system, string processor, string motherboard, string bios, string hdd, bool hashValue) {
			if(hashValue) {
				m_systemHash = HashBuilder.FromString(system);
				m_processorHash = HashBuilder.FromString(processor);
				m_motherboardHash = HashBuilder.FromString(motherboard);
				m_biosHash = HashBuilder.FromString(bios);
				m_hddHash = HashBuilder.FromString(hdd);
			}
			else {
				m_system = system;
				m_processor = processor;
				m_motherboard = motherboard;
				m_bios = bios;
				m_hdd = hdd;
			}
		}

		/// <summary>
		/// Sets only the system text, leaving the other raw fields empty and all hash fields null,
		/// so System is the only property usable on this instance.
		/// </summary>
		public PcData(string system) {
			m_system = system;
		}
		#endregion
		#region properites

		/// <summary>
		/// A raw value that came out empty, for example when WMI returned nothing, also falls
		/// through to the hash, here a hash of the empty string.
		/// </summary>
		public string System {
			get {
				if(m_system != "")
					return m_system;
				return m_systemHash.ToString();
			}
		}

		public HashBuilder SystemHash {
			get { return m_systemHash; }
		}

		public string Processor {
			get {
				if(m_processor != "")
					return m_processor;
				return m_processorHash.ToString();
			}
		}

		public HashBuilder ProcessorHash {
			get { return m_processorHash; }
		}

		public string Motherboard {
			get {
				if(m_motherboard != "")
					return m_motherboard;
				return m_motherboardHash.ToString();
			}
		}

		public HashBuilder MotherboardHash {
			get { return m_motherboardHash; }
		}

		public string Bios {
			get {
				if(m_bios != "")
					return m_bios;
				return m_biosHash.ToString();
			}
		}

		public HashBuilder BiosHash {
			get { return m_biosHash; }
		}

		public string Hdd {
			get {
				if(m_hdd != "")
					return m_hdd;
				return m_hddHash.ToString();
			}
		}

		public HashBuilder HddHash {
			get { return m_hddHash; }
		}

		public string RegisteredUser {
			get { return m_registeredUser; }
		}

		public string Organization {
			get { return m_organization; }
		}
		#endregion

		#region public methods
		public bool CompareTo(string system, string processor, string motherboard, string bios, string hdd, bool useHashedValues) {
			int iCount = CompareCount(system, processor, motherboard, bios, hdd, useHashedValues, false);
			// At least 4 of 5 must match, so a single changed component, for example a new HDD
			// volume, still passes.
			return iCount >= 4;
		}
		public bool CompareTo(PcData pcDataNew) {
			// Passes the other instance's property text to the raw branch. If that instance holds
			// only hashes, its hash text is compared with this instance's raw text.
			return CompareTo(pcDataNew.System, pcDataNew.Processor, pcDataNew.Motherboard, pcDataNew.Bios, pcDataNew.Hdd, false);
		}

		public bool CompareToReactivation(string system, string processor, string motherboard, string bios, string hdd, bool useHashedValues) {
			int iCount = CompareCount(system, processor, motherboard, bios, hdd, useHashedValues, true);
			// Reactivation tolerates two changed components, since 3 of 5 matches suffice, and it
			// traces each comparison.
			return iCount >= 3;
		}
		#endregion
		#region private methods

		/// <summary>
		/// Each component is tested by exact, case-sensitive string equality, and the count ranges
		/// from 0 to 5.
		/// </summary>
		private int CompareCount(string system, string processor, string motherboard, string bios, string hdd, bool useHashedValues, bool traceComparing) {
			int iCount = 0;
			if(traceComparing)
				Trace.WriteLine("\tSTART system components compare."); 
			if(useHashedValues == false) {
				if(m_system == system) {
					iCount++;
					m_notChangedComponent |= NotChangedComponents.System;
				}

				if(m_processor == processor) {
					iCount++;
					m_notChangedComponent |= NotChangedComponents.Processor;
				}

				if(m_motherboard == motherboard) {
					iCount++;
					m_notChangedComponent |= NotChangedComponents.Motherboard;
				}

				if(m_bios == bios) {
					iCount++;
					m_notChangedComponent |= NotChangedComponents.Bios;
				}

				if(m_hdd == hdd) {
					iCount++;
					m_notChangedComponent |= NotChangedComponents.Hdd;
				}

				// The trace labels "new" as this instance's value and "old" as the argument.
				if(traceComparing) {
					Trace.WriteLine("\t\tSystem");
					Trace.WriteLine("\t\t - new: " + m_system);
					Trace.WriteLine("\t\t - old: " + system);
					Trace.WriteLine("\t\tProceessor");
					Trace.WriteLine("\t\t - new: " + m_processor);
					Trace.WriteLine("\t\t - old: " + processor);
					Trace.WriteLine("\t\tMotherborad");
					Trace.WriteLine("\t\t - new: " + m_motherboard);
					Trace.WriteLine("\t\t - old: " + motherboard);
					Trace.WriteLine("\t\tBios");
					Trace.WriteLine("\t\t - new: " + m_bios);
					Trace.WriteLine("\t\t - old: " + bios);
					Trace.WriteLine("\t\tHdd");
					Trace.WriteLine("\t\t - new: " + m_hdd);
					Trace.WriteLine("\t\t - old: " + hdd);
				}
			}
			else {
				// This branch needs all five hash fields set, so the instance must come from the
				// parameterless or the hashing constructor.
				if(m_systemHash.ToString() == system) {
					iCount++;
					m_notChangedComponent |= NotChangedComponents.System;
				}

				if(m_processorHash.ToString() == processor) {
					iCount++;
					m_notChangedComponent |= NotChangedComponents.Processor;
				}

				if(m_motherboardHash.ToString() == motherboard) {
					iCount++;
					m_notChangedComponent |= NotChangedComponents.Motherboard;
				}

				if(m_biosHash.ToString() == bios) {
					iCount++;
					m_notChangedComponent |= NotChangedComponents.Bios;
				}

				if(m_hddHash.ToString() == hdd) {
					iCount++;
					m_notChangedComponent |= NotChangedComponents.Hdd;
				}

				if(traceComparing) {
					Trace.WriteLine("\t\tSystem");
					Trace.WriteLine("\t\t - new: " + m_systemHash.ToString());
					Trace.WriteLine("\t\t - old: " + system);
					Trace.WriteLine("\t\tProceessor");
					Trace.WriteLine("\t\t - new: " + m_processorHash.ToString());
					Trace.WriteLine("\t\t - old: " + processor);
					Trace.WriteLine("\t\tMotherborad");
					Trace.WriteLine("\t\t - new: " + m_motherboardHash.ToString());
					Trace.WriteLine("\t\t - old: " + motherboard);
					Trace.WriteLine("\t\tBios");
					Trace.WriteLine("\t\t - new: " + m_biosHash.ToString());
					Trace.WriteLine("\t\t - old: " + bios);
					Trace.WriteLine("\t\tHdd");
					Trace.WriteLine("\t\t - new: " + m_hddHash.ToString());
					Trace.WriteLine("\t\t - old: " + hdd);
				}
			}

			if(traceComparing) {
				Trace.WriteLine("\t\t================================");
				Trace.WriteLine("\t\tTotal components that matched: " + iCount);
				Trace.WriteLine("\tEND system components compare.");
			}

			return iCount;
		}

		/// <summary>
		/// Each query's selected properties are appended across every returned object, so a machine
		/// reporting two processors gets both sets of values in enumeration order. The resulting
		/// text and its hash define the fingerprint, so changing any property list or its order
		/// changes every value computed from it.
		/// </summary>
		private void InitComputerParams() {
			ConnectionOptions myOption = new ConnectionOptions();
			ManagementScope myScope = new ManagementScope(@"\\localhost\root\cimv2", myOption);

			StringBuilder sb = new StringBuilder();
			ObjectQuery osQuery = new ObjectQuery("SELECT * FROM Win32_OperatingSystem");
			ManagementObjectSearcher osSearcher = new ManagementObjectSearcher(myScope, osQuery);

			ManagementObjectCollection osCollection = osSearcher.Get();
			foreach(ManagementObject queryObj in osCollection) {
                    object prop = queryObj["Caption"]; if(prop != null) sb.Append(prop.ToString());
                    prop = queryObj["Version"]; if(prop != null) sb.Append(prop.ToString());
                    // Version is appended a second time, so the system text contains it twice.
                    prop = queryObj["Version"]; if(prop != null) sb.Append(prop.ToString());
                    prop = queryObj["BuildNumber"]; if(prop != null) sb.Append(prop.ToString());
                    // With several objects, the last one wins; RegisteredUser and Organization are
                    // not part of the system text or its hash.
                    prop = queryObj["RegisteredUser"]; if(prop != null) m_registeredUser = prop.ToString();
                    prop = queryObj["Organization"]; if(prop != null) m_organization = prop.ToString();
			}

			// The hash is computed over the ASCII bytes of the concatenated text.
			HashBuilder osHash = new HashBuilder(sb.ToString(), Encoding.ASCII, HashBuilder.EHashAlgType.Sha);
			m_system = sb.ToString();
			m_systemHash = osHash;
			osCollection.Dispose();
			osSearcher.Dispose();

			sb = new StringBuilder();
			osQuery = new ObjectQuery("SELECT * FROM Win32_processor");
			osSearcher = new ManagementObjectSearcher(myScope, osQuery);

			osCollection = osSearcher.Get();
			foreach(ManagementObject queryObj in osCollection) {
                    object prop = queryObj["Caption"];
                    if (prop != null) sb.Append(prop.ToString());

                    prop = queryObj["MaxClockSpeed"];
                    if (prop != null) sb.Append(prop.ToString());

                    prop = queryObj["ProcessorId"];
                    if (prop != null) sb.Append(prop.ToString());
			}

			HashBuilder processorHash = new HashBuilder(sb.ToString(), Encoding.ASCII, HashBuilder.EHashAlgType.Sha);
			m_processor = sb.ToString();
			m_processorHash = processorHash;
			osCollection.Dispose();
			osSearcher.Dispose();
			
			sb = new StringBuilder();
			osQuery = new ObjectQuery("SELECT * FROM Win32_bios");
			osSearcher = new ManagementObjectSearcher(myScope, osQuery);

			osCollection = osSearcher.Get();
			foreach(ManagementObject queryObj in osCollection) {
                    object prop = queryObj["version"];
                    if (prop != null) sb.Append(prop.ToString());

                    prop = queryObj["BuildNumber"];
                    if (prop != null) sb.Append(prop.ToString());

                    prop = queryObj["IdentificationCode"];
                    if (prop != null) sb.Append(prop.ToString());

                    prop = queryObj["SerialNumber"];
                    if (prop != null) sb.Append(prop.ToString());

                    prop = queryObj["SoftwareElementID"];
                    if (prop != null) sb.Append(prop.ToString());

			}

			HashBuilder biosHash = new HashBuilder(sb.ToString(), Encoding.ASCII, HashBuilder.EHashAlgType.Sha);
			m_bios = sb.ToString();
			m_biosHash = biosHash;
			osCollection.Dispose();
			osSearcher.Dispose();


			sb = new StringBuilder();
			osQuery = new ObjectQuery("SELECT * FROM Win32_BaseBoard");
			osSearcher = new ManagementObjectSearcher(myScope, osQuery);

			osCollection = osSearcher.Get();
			foreach(ManagementObject queryObj in osCollection) {
                    object prop = queryObj["ConfigOptions"];
                    if (prop != null) {
                        // ConfigOptions is an array of strings, and its elements are appended with
                        // no separator.
                        foreach (string str in (global::System.Array)prop) {
                            sb.Append(str);
                        }
                    }

                    prop = queryObj["Manufacturer"];
                    if (prop != null) sb.Append(prop.ToString());

                    prop = queryObj["Product"];
                    if (prop != null) sb.Append(prop.ToString());

                    prop = queryObj["SerialNumber"];
                    if (prop != null) sb.Append(prop.ToString());

                    prop = queryObj["Version"];
                    if (prop != null) sb.Append(prop.ToString());
			}

			HashBuilder motherboardHash = new HashBuilder(sb.ToString(), Encoding.ASCII, HashBuilder.EHashAlgType.Sha);
			m_motherboard = sb.ToString();
			m_motherboardHash = motherboardHash;
			osCollection.Dispose();
			osSearcher.Dispose();

			// The first two characters of the system directory, for example "C:" from
			// "C:\Windows\system32", select the volume whose Caption matches case-insensitively.
			string driveLetter = Environment.SystemDirectory.Substring(0, 2);

			sb = new StringBuilder();
			osQuery = new ObjectQuery("SELECT * FROM Win32_LogicalDisk");
			osSearcher = new ManagementObjectSearcher(myScope, osQuery);

			osCollection = osSearcher.Get();
			foreach(ManagementObject queryObj in osCollection) {
                    object prop = queryObj["Caption"];
                    if (prop != null && driveLetter.Equals(prop.ToString(), StringComparison.InvariantCultureIgnoreCase)) {
                        // Only the first matching disk contributes its serial. If none matches,
                        // the HDD text is empty and its hash is of the empty string.
                        sb.Append(queryObj["VolumeSerialNumber"].ToString());
                        break;
                    }
			}

			HashBuilder hddHash = new HashBuilder(sb.ToString(), Encoding.ASCII, HashBuilder.EHashAlgType.Sha);
			m_hdd = sb.ToString();
			m_hddHash = hddHash;
			osCollection.Dispose();
			osSearcher.Dispose();
		}
		#endregion
	}
}
