using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Collections;
using System.Threading;
using System.Text.RegularExpressions;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	public class ProtocolWrapper
	{
		public delegate void processFeedback(object sender, byte percent);

		public delegate void ParsingCompleteEventHandler(object sender, EventArgs e);
		public delegate void ParsingBeginEventHandler(object sender, EventArgs e);
		public delegate void FilteringBeginEventHandler(object sender, EventArgs e);
		public delegate void NewProtocolUsedEventHandler(object sender, int layer, string[] globalFieldNames);
		public delegate void NumberOfPacketsChangedHandler(object sender, int layer, UInt32 numberOfPackets, long firstPacket);
		public delegate void DataChangedEventHandler(object sender, UInt32 packetNr);
		public delegate void FilteringCompleteHandler(object sender, ProtocolInterface.SearchConditions[] cond, ProtocolInterface.SearchArgumentLink link);
		public delegate void StatisticDataChangedEventHandler(object sender, EventArgs e);
		public delegate void MarkerChangedEventHandler(object sender, EventArgs e);


		private const string REGKEY = "Software\\Agilent\\Agilent E2960 Serial Protocol Tester XC",
			REGKEY_USER = "Software\\Agilent\\Agilent E2960A Protocol Analyzer for PCI Express";

		public bool ParseInProgress
		{
			get
			{
				return parseInProgress;
			}
		}

		public bool FilterInProgress
		{
			get
			{
				return filterInProgress;
			}
		}

		private class PacketBufType
		{
			public System.Int64	Timestamp;
			public System.UInt32 XmitTime;
			public System.UInt32 Status;
			public System.Array	Data;
			public System.Int32	Count;
			public System.Byte	LinkNum;
			public System.Int32	PacketNr;
		};

		private struct DataFileType
		{
			public string PacketIndexName;
			public string UnfilteredPacketIndexName, PushedFilteredPacketIndexName;
			public bool IsTempPacketIndex;
			public string TransactionIndexName, UnfilteredTransactionIndexName;
			public bool IsTempTransactionIndex;
			public BinaryReader PacketIndexReader, PushedFilteredPacketIndexReader, TransactionIndexReader;
			public Stream IndexWriter, TransIndexWriter;
			public Int64 PacketIndexStart, UnfilteredPacketIndexStart, PushedFilteredPacketIndexStart, TransactionIndexStart, UnfilteredTransactionIndexStart;
		}

		private System.UInt32 LastPacketParsed = 0;
		private bool parseInProgress = false, filterInProgress = false;
		private Thread Prefetcher = null;
		private Mutex StreamMutex = new Mutex();

		private StatisticStruct StatisticData = new StatisticStruct();
		private ArrayList AppliedFilterConds = new ArrayList();
		private ProtocolInterface.SearchConditions[] StoredFilterConds = null;
		private ProtocolInterface.SearchArgumentLink AppliedFilterLink, StoredFilterLink;
		private byte ProcessStat = 0;

		private Queue PacketQueue = Queue.Synchronized(new Queue());
		private Queue NotificationQueue = Queue.Synchronized(new Queue());
		private int PacketPtr;
		private string DataFileName = null;
		private bool IsTempDataFile = false;
		private AnalyzerCOMWrapper Analyzer = null;
		private int PortHandle = 0;

		private ProtocolInterface UnsupportedProtocol = new ProtocolUnsupported();

		private Stream DataReader = null, DataWriter = null;
		private TransactionBuilder PendingTransactions;
		private long FirstPacket = long.MinValue;

		private DataFileType DataFiles;

		private ProtocolInterface[] Protocols, ParserProtos;
		private bool[] ProtocolsOld, ProtocolUsed;

		private UInt32 PacketCount, UnfilteredPacketCount, PushedFilteredPacketCount, TransactionCount, UnfilteredTransactionCount;

		// The last packet loaded
		private UInt32 LoadedPacketIdx = UInt32.MaxValue;
		private Int64 LoadedPacketNr = long.MinValue;
		private ProtocolInterface ActiveProtocol = null;

		// public events

		public event processFeedback ProcessFeedback;

		public event ParsingCompleteEventHandler ParsingCompleteEvent;

		public event ParsingBeginEventHandler ParsingBeginEvent;

		public event FilteringBeginEventHandler FilteringBeginEvent;

		public event NewProtocolUsedEventHandler NewProtocolUsedEvent;

		private Hashtable Markers = new Hashtable();

		public ProtocolWrapper()
		{
			UnsupportedProtocol = new ProtocolUnsupported();

			FirstPacket = long.MinValue;
			LoadedPacketNr = long.MinValue;
			LoadedPacketIdx = UInt32.MaxValue;

			PacketCount = 0;
			UnfilteredPacketCount = 0;

			// Find the protocol directory in the registry and load protocol DLLs from there
			
			ProtocolInterface AProtocol;
			ArrayList ProtocolList = new ArrayList();

			RegistryKey rk = Registry.LocalMachine.OpenSubKey(REGKEY, true);

			if (rk == null)
				rk = Registry.LocalMachine.CreateSubKey(REGKEY);

			string dir = (string)rk.GetValue("ProtocolDirectory");

			if (dir == null || !Directory.Exists(dir))
			{
				FileDialog fd = new OpenFileDialog();

				fd.AddExtension = false;
				fd.CheckFileExists = false;
				fd.CheckPathExists = true;
				fd.DefaultExt = ".dll";
				fd.Filter = "Protocol-Classes|*.dll";
				fd.FilterIndex = 0;
				fd.Title = "Choose directory containing protocol classes...";

				if (fd.ShowDialog(Form.ActiveForm) == DialogResult.OK)
				{
					dir = Directory.GetParent(fd.FileName).FullName;
					rk.SetValue("ProtocolDirectory", dir);
				}
				else
				{
					MessageBox.Show(Form.ActiveForm, "This program cannot function without plugins!");
					Application.Exit();
				}
			}

			string[] files = Directory.GetFiles(dir, "*.dll");

			foreach (string file in files)
			{
				try
				{
					AProtocol = (ProtocolInterface)Activator.CreateInstanceFrom(file, "Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.MyProtocol").Unwrap();
					ProtocolList.Add(AProtocol);
				}
				catch (TypeLoadException)
				{
				}
			}

			int layers = ProtocolList.Count;

			ParserProtos = new ProtocolInterface[ProtocolList.Count];

			for (int i = 0; i < ProtocolList.Count; i++)
				ParserProtos[i] = (ProtocolInterface)Activator.CreateInstance(ProtocolList[i].GetType());

			try
			{
				files = Directory.GetFiles(dir + "\\old", "*.dll");

				foreach (string file in files)
				{
					try
					{
						AProtocol = (ProtocolInterface)Activator.CreateInstanceFrom(file, "Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite.MyProtocol").Unwrap();
						ProtocolList.Add(AProtocol);
					}
					catch (TypeLoadException)
					{
					}
				}
			}
			catch (DirectoryNotFoundException)
			{
			}

			Protocols = new ProtocolInterface[ProtocolList.Count];
			ProtocolList.CopyTo(Protocols);

			ProtocolsOld = new bool[ProtocolList.Count];

			for (int i = layers; i < ProtocolList.Count; i++)
				ProtocolsOld[i] = true;

			ProtocolUsed = new bool[Protocols.Length];

			// get stored filter from registry
			rk = Registry.CurrentUser.OpenSubKey(REGKEY_USER, false);
			if (rk != null)
			{
				byte[] b = (byte[])rk.GetValue("StoredFilter");
				if (b != null)
				{
					this.StoredFilterLink = (string)rk.GetValue("StoredFilterLink", "and") == "and" ?
						ProtocolInterface.SearchArgumentLink.and : ProtocolInterface.SearchArgumentLink.or;

					BinaryFormatter bf = new BinaryFormatter();
					MemoryStream mems = new MemoryStream(b);
					this.StoredFilterConds = (ProtocolInterface.SearchConditions[])bf.Deserialize(mems);
				}

				rk.Close();
			}
		}

		/// <summary>
		/// Destructor. deletes the database-files if it's a temporary file.
		/// </summary>
		~ProtocolWrapper()
		{
			lock (StreamMutex)
			{
				try
				{
					DataReader.Close();
					DataWriter.Close();

					if (IsTempDataFile)
						File.Delete(DataFileName);
				}
				catch (Exception)
				{
				}

				try
				{
					DataFiles.PacketIndexReader.Close();
					DataFiles.IndexWriter.Close();

					if (DataFiles.IsTempPacketIndex)
					{
						File.Delete(DataFiles.PacketIndexName);
						File.Delete(DataFiles.UnfilteredPacketIndexName);
					}
				}
				catch (Exception)
				{
				}

				try
				{
					DataFiles.TransactionIndexReader.Close();
					DataFiles.TransIndexWriter.Close();

					if (DataFiles.IsTempTransactionIndex)
					{
						File.Delete(DataFiles.TransactionIndexName);
						File.Delete(DataFiles.UnfilteredTransactionIndexName);
					}
				}
				catch (Exception)
				{
				}
			}
		}

		public virtual void Save(string filename, UInt32 firstIndex, UInt32 lastIndex)
		{
			string origFilename = filename;

			if (DataFiles.PacketIndexName == null)
				return;

			byte headerver = 1;

			try
			{
				if (filename == DataFileName)
					filename = Path.GetTempFileName();

				byte[] buffer;
				Stream fs = File.Create(filename);

				// Header
				byte[] cookie = Encoding.ASCII.GetBytes("Agilent E2960A saved data");
				fs.Write(cookie, 0, cookie.Length);
				fs.WriteByte(2);		// Version
				fs.WriteByte(0);		// Compression (none)
				fs.WriteByte(headerver);
				fs.WriteByte(0);
				fs.WriteByte((byte)Markers.Count);
				// Marker
				foreach (int Handle in Markers.Keys)
				{
					MarkerStruct Marker = (MarkerStruct)Markers[Handle];

					buffer = Encoding.ASCII.GetBytes(Marker.Comment);
					fs.WriteByte((byte)buffer.Length);
					fs.Write(buffer, 0, buffer.Length);

					buffer = Encoding.ASCII.GetBytes(Marker.Name);
					fs.WriteByte((byte)buffer.Length);
					fs.Write(buffer, 0, buffer.Length);

					buffer = Encoding.ASCII.GetBytes(Marker.ShortName);
					fs.WriteByte((byte)buffer.Length);
					fs.Write(buffer, 0, buffer.Length);

					fs.WriteByte((byte)Marker.SubType);

					buffer = BitConverter.GetBytes(Marker.Time);
					fs.Write(buffer, 0, buffer.Length);

					fs.WriteByte((byte)Marker.Type);
				}


				// Reserve space for filter packets
				long pos = fs.Position;
				for (int i = 0; i < headerver; i++)
				{
					fs.Write(new byte[8], 0, 8); // Filter-Start
					fs.Write(new byte[8], 0, 8); // Packet-IndexStart
					fs.Write(new byte[8], 0, 8); // TransactionIndexStart
					fs.Write(new byte[8], 0, 8); // UnfilteredPacket-IndexStart
				}

				buffer = new byte[100];

				// Write PlugIns
				string filterIndexName = Path.GetTempFileName();
				long protoStart = fs.Position;

				long protoCount = 0;
				for (int i = 0; i < ProtocolUsed.Length; i++)
					if (ProtocolUsed[i])
						protoCount++;

				fs.Write(BitConverter.GetBytes(protoCount), 0, 8);

				for (int i = 0; i < ProtocolUsed.Length; i++)
				{
					if (ProtocolUsed[i])
					{
						fs.Write(BitConverter.GetBytes(Protocols[i].ID), 0, 8);
						// the parsing instance holds the plug-in's global state (statistics)
						(i < ParserProtos.Length ? ParserProtos[i] : Protocols[i]).Save(fs, -1);
					}
				}				

				// Seek Back and write plugin_start
				fs.Seek(pos, 0);
				fs.Write(BitConverter.GetBytes(protoStart), 0, 8);
				fs.Seek(0, SeekOrigin.End);

				// Write filtered indices
				BinaryWriter indexFileWriter = new BinaryWriter(File.Create(filterIndexName));
				for (uint i = firstIndex; i < PacketCount && i <= lastIndex; i++)
				{
					lock (StreamMutex)
					if (LoadPacketByIndex(i))
					{
						indexFileWriter.Write(fs.Position);

						fs.Write(BitConverter.GetBytes(ActiveProtocol.ID), 0, 8);
						ActiveProtocol.Save(fs, 0);
					}
					else
						indexFileWriter.Write((long)-1);
				}
				indexFileWriter.Close();

				// Copy Indices into datafile
				protoStart = fs.Position;
				long packetIndexStart = protoStart + 4;
				fs.Write(BitConverter.GetBytes((UInt32)(new FileInfo(filterIndexName).Length / 8)), 0, 4);
				BinaryReader tempIndexReader = new BinaryReader(File.OpenRead(filterIndexName));
				int rbytes;
				while ((rbytes = tempIndexReader.Read(buffer, 0, 100)) > 0)
					fs.Write(buffer, 0, rbytes);
				tempIndexReader.BaseStream.Close();
				File.Delete(filterIndexName);

				// Seek Back and write unfiltered_start
				fs.Seek(pos + 8, 0);
				fs.Write(BitConverter.GetBytes(protoStart), 0, 8);
				fs.Seek(0, SeekOrigin.End);



				// Write info that unfiltered is not available
				protoStart = fs.Position;
				fs.Write(new byte[8], 0, 8);

				// Seek Back and write info-dummy
				fs.Seek(pos + 16, 0);
				fs.Write(BitConverter.GetBytes(protoStart), 0, 8);
				fs.Seek(0, SeekOrigin.End);

				// Write transactions as index
				indexFileWriter = new BinaryWriter(File.Create(filterIndexName));
				for (uint i = 0; i < TransactionCount; i++)
				{
					indexFileWriter.Write(fs.Position);

					GetTransaction(0, i).Save(fs, false);
				}
				indexFileWriter.Close();

				// Copy Indices into datafile
				protoStart = fs.Position;
				long transactionIndexStart = protoStart + 4;
				fs.Write(BitConverter.GetBytes(TransactionCount), 0, 4);
				tempIndexReader = new BinaryReader(File.OpenRead(filterIndexName));
				while ((rbytes = tempIndexReader.Read(buffer, 0, 100)) > 0)
					fs.Write(buffer, 0, rbytes);
				tempIndexReader.BaseStream.Close();
				File.Delete(filterIndexName);

				// Seek Back and write transaction_start
				fs.Seek(pos + 24, 0);
				fs.Write(BitConverter.GetBytes(protoStart), 0, 8);
				fs.Close();

				// When done, update the analyzer to take new data from location specified
				if (origFilename != filename)
				{
					lock (StreamMutex)
					{
						DataReader.Close();
						DataFiles.PacketIndexReader.BaseStream.Close();
						DataFiles.TransactionIndexReader.BaseStream.Close();

						File.Delete(origFilename);
						File.Move(filename, origFilename);

						DataReader = File.Open(origFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
						DataFiles.PacketIndexReader = new BinaryReader(File.Open(origFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
						DataFiles.TransactionIndexReader = new BinaryReader(File.Open(origFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
						// the indices of the rewritten file, as Load reads them
						DataFiles.PacketIndexStart = DataFiles.UnfilteredPacketIndexStart = packetIndexStart;
						DataFiles.TransactionIndexStart = DataFiles.UnfilteredTransactionIndexStart = transactionIndexStart;
					}
				}

			}
			catch (UnauthorizedAccessException)
			{
				MessageBox.Show(Form.ActiveForm, "Unable to open file, access denied", "Unable to open file");
			}
			catch (IOException exc)
			{
				MessageBox.Show(Form.ActiveForm, "Unable to write data to file. " + exc.Message, "Unable to write to file");
			}
		}

		public virtual void Load(string filename)
		{
			Stream fs = File.OpenRead(filename);
			byte[] buffer = new byte[32];

			// Check file-header
			fs.Read(buffer, 0, 25);
			string cookie = Encoding.ASCII.GetString(buffer, 0, 25);
			if (cookie != "Agilent E2960A saved data")
			{
				MessageBox.Show(Form.ActiveForm, "Error: Wrong format");
				return;
			}
			int version = fs.ReadByte();
			if (version > 2)
			{
				MessageBox.Show(Form.ActiveForm, "Error: Wrong format");
				return;
			}
			if (fs.ReadByte() != 0)
			{
				MessageBox.Show(Form.ActiveForm,  "Error: Compression not supported");
				return;
			}
			fs.ReadByte();
			fs.ReadByte();

			// Delete old filters
			AppliedFilterConds.Clear();
			this.filterInProgress = false;
			if (this.FilteringCompleteEvent != null)
				FilteringCompleteEvent(this, new ProtocolInterface.SearchConditions[0], this.AppliedFilterLink);

			// Delete old markers
			Markers.Clear();
			if (version >= 2)
			{
				int MarkerCount = fs.ReadByte();
				for (int i = 0; i < MarkerCount; i++)
				{
					MarkerStruct Marker = new MarkerStruct();
					buffer = new byte[fs.ReadByte()];
					fs.Read(buffer, 0, buffer.Length);
					Marker.Comment = Encoding.ASCII.GetString(buffer);

					buffer = new byte[fs.ReadByte()];
					fs.Read(buffer, 0, buffer.Length);
					Marker.Name = Encoding.ASCII.GetString(buffer);

					buffer = new byte[fs.ReadByte()];
					fs.Read(buffer, 0, buffer.Length);
					Marker.ShortName = Encoding.ASCII.GetString(buffer);

					Marker.SubType = (EAgtMarkerSubType)fs.ReadByte();

					buffer = new byte[8];
					fs.Read(buffer, 0, 8);
					Marker.Time = BitConverter.ToDouble(buffer, 0);

					Marker.Type = (EAgtMarkerType)fs.ReadByte();

					Markers[i] = Marker;
				}
			}

			// Get Patterninfo
			long dataStart = fs.Position;

			// Set these to false in case they we're set to true earlier.
			DataFiles.IsTempPacketIndex = false;
			DataFiles.IsTempTransactionIndex = false;
			IsTempDataFile = false;

			buffer = new byte[32];

			long[] infopos = new long[4];

			int hash;
			lock (StreamMutex)
			{
				this.DataFileName = filename;
				DataReader = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

				DataFiles.PacketIndexName = filename;
				DataFiles.TransactionIndexName = filename;
				DataFiles.UnfilteredPacketIndexName = filename;
				DataFiles.UnfilteredTransactionIndexName = filename;

				DataFiles.PacketIndexReader = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
				DataFiles.TransactionIndexReader = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

				fs.Seek(dataStart, 0);
				infopos = new long[4];
				fs.Read(buffer, 0, 32);
				infopos[0] = BitConverter.ToInt64(buffer, 0);
				infopos[1] = BitConverter.ToInt64(buffer, 8);
				infopos[2] = BitConverter.ToInt64(buffer, 16);
				infopos[3] = BitConverter.ToInt64(buffer, 24);

				// Get Plugins
				fs.Seek(infopos[0], 0);
				fs.Read(buffer, 0, 8);
				long protoCount = BitConverter.ToInt64(buffer, 0);

				for (long i = 0; i < protoCount; i++)
				{
					fs.Read(buffer, 0, 8);
					ulong pluginId = BitConverter.ToUInt64(buffer, 0);

					for (hash = 0; hash < Protocols.Length; hash++)
					{
						if (Protocols[hash].ID == pluginId)
						{
							ProtocolUsed[hash] = true;
							ProtocolInterface state = hash < ParserProtos.Length ? ParserProtos[hash] : Protocols[hash];
							FireNewProtocolUsed(state);
							if (state.Load(fs, -1))
							{
								Hashtable TempVariables = new Hashtable();
								state.SetVariables(TempVariables, null, null, -2, null, null);
								if (TempVariables.ContainsKey("Statistics") == false)
									break;

								StatisticData = (StatisticStruct)TempVariables["Statistics"];
							}
							else
								StatisticData.Child = null;

							break;
						}
					}
				}

				fs.Seek(infopos[1], 0);
				DataFiles.PacketIndexStart = infopos[1] + 4;
				fs.Read(buffer, 0, 4);
				PacketCount = BitConverter.ToUInt32(buffer, 0);
				UnfilteredPacketCount = PacketCount;
				if (NumberOfPacketsChanged != null)
					NumberOfPacketsChanged(this, 0, PacketCount, FirstPacket);

				fs.Seek(infopos[3], 0);
				DataFiles.TransactionIndexStart = infopos[3] + 4;
				fs.Read(buffer, 0, 4);
				TransactionCount = BitConverter.ToUInt32(buffer, 0);
				UnfilteredTransactionCount = TransactionCount;

				// Get first packet (not the cached one of the trace before)
				LoadedPacketNr = long.MinValue;
				LoadedPacketIdx = UInt32.MaxValue;
				FirstPacket = long.MinValue;
				LastPacketParsed = PacketCount;
				for (uint i = 0; FirstPacket == long.MinValue && i < PacketCount; i++)
					if (LoadPacketByIndex(i))
						FirstPacket = ActiveProtocol.PacketNr;

				DataFiles.UnfilteredPacketIndexStart = DataFiles.PacketIndexStart;
				DataFiles.UnfilteredTransactionIndexStart = DataFiles.TransactionIndexStart;
				if (StatisticDataChangedEvent != null)
					StatisticDataChangedEvent(this, null);
				if (DataChangedEvent != null)
					DataChangedEvent(this, UInt32.MaxValue);
			}

			fs.Close();
			fs = null;
		}

		// public events

		public event NumberOfPacketsChangedHandler NumberOfPacketsChanged;

		/// <summary>
		/// Parses a protocol-packet.
		/// </summary>
		/// <param name="timestamp">
		/// The packet-timestamp
		/// </param>
		/// <param name="data">
		/// A bit-array of the data-stream.
		/// </param>
		private void ParseSinglePacket(long timestamp, System.UInt32 xmitTime, long packetNr, UInt32 packetIdx, byte linkNr, byte direction, byte[] data, byte[] mask, Hashtable variables, bool ignoreDataUnderrun)
		{
			string[] FieldLabels = new string[7], FieldValues = new string[7];
			string Label = "";
			byte[] ValidPacket, ValidTransaction;

			PendingTransactions.ClearTransaction();
			PendingTransactions.AddPacket(packetNr);

			// add transmission time from datafile
			variables["Transmission_time"] = xmitTime;

			ProtocolInterface Proto = null;

			for (int protocol = 0; protocol < ParserProtos.Length; protocol++)
			{
				Proto = ParserProtos[protocol];
				Proto.SetVariables(variables, Label, PendingTransactions, packetIdx, FieldLabels, FieldValues);

				// Send packet to ProtocolDLLs, and let them decide
				if (Proto.ProcessPacket(data, mask, 0, (ProtocolInterface.Direction) direction, timestamp, packetNr, ignoreDataUnderrun))
				{
					lock (StreamMutex)
					{
						DataFiles.IndexWriter.Write(BitConverter.GetBytes(DataWriter.Position), 0, 8);
						DataWriter.Write(BitConverter.GetBytes(Proto.ID), 0, 8);
						Proto.Save(DataWriter, 0);
						DataWriter.Write(new byte[2], 0, 2);
					}

					if (ProtocolUsed[protocol] == false)
					{
						ProtocolUsed[protocol] = true;
						FireNewProtocolUsed(Proto);
					}

					if (this.DataChangedEvent == null)
						break;

					lock (NotificationQueue)
					{
						NotificationQueue.Enqueue(packetIdx);
						if (NotificationQueue.Count == 1)
							Monitor.Pulse(NotificationQueue);
					}

					break;
				}
			}

			Proto.GetVariables(variables, out ValidTransaction, out ValidPacket, out Label);
		}

		/// <summary>
		/// Hands the fields of a plug-in used for the first time on, Timestamp and the times first.
		/// </summary>
		private void FireNewProtocolUsed(ProtocolInterface Proto)
		{
			if (this.NewProtocolUsedEvent != null)
			{
				ArrayList FieldNames = new ArrayList();
				FieldNames.AddRange(Proto.GetGlobalFieldNames(0));
				FieldNames.Remove("Timestamp");
				FieldNames.Insert(0, "Timestamp");
				FieldNames.Insert(1, "Rel. Timestamp");
				FieldNames.Insert(2, "Idle time");
				FieldNames.Insert(3, "Transmission time");
				string[] FieldNamesArray = new string[FieldNames.Count];
				FieldNames.CopyTo(FieldNamesArray);
				this.NewProtocolUsedEvent(this, 0, FieldNamesArray);
			}
		}

		/// <summary>
		/// Initializes a parse, deletes old data, etc
		/// </summary>
		public void InitializeParse(Hashtable Variables)
		{
			this.parseInProgress = true;
			if (this.ParsingBeginEvent != null)
				ParsingBeginEvent(this, new EventArgs());

			this.AppliedFilterConds.Clear();
			this.filterInProgress = false;
			if (this.FilteringCompleteEvent != null)
				FilteringCompleteEvent(this, new ProtocolInterface.SearchConditions[0], this.AppliedFilterLink);

			Variables["Protocol"] = new string[7];
			Variables["Layer"] = new string[7];

			foreach (ProtocolInterface tempProt in ParserProtos)
				tempProt.SetVariables(new Hashtable(), null, null, -1, null, null);

			LoadedPacketNr = long.MinValue;
			LoadedPacketIdx = UInt32.MaxValue;

			lock (StreamMutex)
			{
				// Close old files

				if (DataReader != null)
					DataReader.Close();

				if (IsTempDataFile)
				{
					try
					{
						File.Delete(DataFileName);
					}
					catch (Exception)
					{
					}
				}


				PacketCount = 0;
				UnfilteredPacketCount = 0;
				TransactionCount = 0;
				UnfilteredTransactionCount = 0;
				DataFileType OldFiles = DataFiles;




				// Open new files

				this.DataFileName = Path.GetTempFileName();
				// ReadWrite: Mono keeps the first opener's sharing mode while any handle is open, and the file is opened for writing again later
				DataWriter = new System.IO.BufferedStream(File.Open(this.DataFileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite), 1024 * 1024);
				DataReader = File.Open(this.DataFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

				DataFiles.PacketIndexName = Path.GetTempFileName();
				DataFiles.TransactionIndexName = Path.GetTempFileName();
				DataFiles.UnfilteredPacketIndexName = DataFiles.PacketIndexName;
				DataFiles.UnfilteredTransactionIndexName = DataFiles.TransactionIndexName;
				DataFiles.IndexWriter = new BufferedStream(File.Open(DataFiles.PacketIndexName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite), 1024 * 1024);
				DataFiles.TransIndexWriter = new BufferedStream(File.Open(DataFiles.TransactionIndexName, FileMode.Create, FileAccess.Write, FileShare.Read), 1024 * 1024);

				DataFiles.PacketIndexReader = new BinaryReader(File.Open(DataFiles.PacketIndexName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
				DataFiles.TransactionIndexReader = new BinaryReader(File.Open(DataFiles.TransactionIndexName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

				DataFiles.PacketIndexStart = 0;
				DataFiles.TransactionIndexStart = 0;
				DataFiles.UnfilteredPacketIndexStart = DataFiles.PacketIndexStart;
				DataFiles.UnfilteredTransactionIndexStart = DataFiles.TransactionIndexStart;

				PendingTransactions = new TransactionBuilder(DataWriter, DataFiles.TransIndexWriter);




				// Delete old files

				if (OldFiles.PacketIndexReader != null)
				{
					OldFiles.PacketIndexReader.Close();
					OldFiles.TransactionIndexReader.Close();
				}

				if (DataFiles.IsTempPacketIndex)
				{
					try
					{
						File.Delete(OldFiles.PacketIndexName);
						File.Delete(OldFiles.UnfilteredPacketIndexName);
					}
					catch (Exception)
					{
					}
				}

				if (DataFiles.IsTempTransactionIndex)
				{
					try
					{
						File.Delete(OldFiles.TransactionIndexName);
						File.Delete(OldFiles.UnfilteredTransactionIndexName);
					}
					catch (Exception)
					{
					}
				}
				
				// initialise temporary files
				DataFiles.IsTempPacketIndex = true;
				DataFiles.IsTempTransactionIndex = true;
				IsTempDataFile = true;

			}
		}

		private void PrefetchPackets()
		{
			this.PacketPtr = -1;
			while (this.PacketPtr == -1)
			{
				try
				{
					this.PacketPtr = this.Analyzer.PacketPointerNew(this.PortHandle);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					this.PacketPtr = -1;
				}
			}
    
			this.Analyzer.GotoPacket(this.PacketPtr, 0);
			try
			{
				PacketBufType pb;

				int offset = 0;

				do
				{
					System.Array data = Analyzer.PacketGetMultiple(this.PacketPtr);

					offset = 0;
					while (offset < data.Length)
					{
						int length = BitConverter.ToInt32((byte[])(data), offset);

						// is valid packet?
						if (length > 0)
						{
							offset += 2;
							pb = new PacketBufType();
							pb.Count = length;
							pb.Status = BitConverter.ToUInt32((byte[])(data), offset);
							offset += 4;
							pb.LinkNum = (byte)data.GetValue(offset);
							offset += 1;
							pb.Timestamp = BitConverter.ToInt64((byte[])(data), offset);
							offset += 8;
							pb.XmitTime = BitConverter.ToUInt32((byte[])(data), offset);
							offset += 4;
							pb.PacketNr = BitConverter.ToInt32((byte[])(data), offset);
							offset += 4;

							pb.Data = new byte[length];
							Array.Copy(data, offset, pb.Data, 0, length);
							offset += length;

							lock (this.PacketQueue)
							{
								if (this.PacketQueue.Count > 20000)
									Monitor.Wait(this.PacketQueue);

								this.PacketQueue.Enqueue(pb);
								if (this.PacketQueue.Count == 1)
									Monitor.Pulse(this.PacketQueue);
							}
						}
						else
						{
							data = new byte[0];
						}
					}
				}
				while (offset > 2);
			}
			finally
			{
				if (PacketPtr != -1)
					Analyzer.PacketPointerDelete(this.PacketPtr);
				PacketBufType pb = new PacketBufType();
				pb.Data = null;
				lock (PacketQueue)
				{
					PacketQueue.Enqueue(pb);
					Monitor.Pulse(PacketQueue);
				}
			}
		}

		private void FinishParse()
		{
			UInt32 lpc = 0;

			try
			{
				lpc = (uint)DataFiles.IndexWriter.Length / 8;
				PendingTransactions.StoreAllTransactions();
				DataFiles.IndexWriter.Flush();
				DataFiles.IndexWriter.Close();
				DataFiles.TransIndexWriter.Close();

				string tmpname = Path.GetTempFileName();
				BinaryWriter tmpwr = new BinaryWriter(new FileStream(tmpname, FileMode.Create, FileAccess.Write));

				FileStream fs = new FileStream(this.DataFiles.TransactionIndexName, FileMode.Open, FileAccess.Read);
				byte[] temp = new byte[8];
				Int64 temp2;

				while (fs.Position < fs.Length)
				{
					fs.Read(temp, 0, 8);
					temp2 = BitConverter.ToInt64(temp, 0);
					if (temp2 > 0)
						tmpwr.Write(temp2);
				}

				fs.Close();
				tmpwr.Close();
				DataFiles.TransactionIndexName = tmpname;
				DataFiles.UnfilteredTransactionIndexName = tmpname;
				DataFiles.TransactionIndexReader = new BinaryReader(File.Open(tmpname, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
				TransactionCount = (uint)(DataFiles.TransactionIndexReader.BaseStream.Length / 8);
				UnfilteredTransactionCount = TransactionCount;

				foreach (ProtocolInterface tempProto in ParserProtos)
				{
					Hashtable TempVariables = new Hashtable();
					tempProto.SetVariables(TempVariables, null, null, -2, null, null);
					if (TempVariables.ContainsKey("Statistics"))
						this.StatisticData = (StatisticStruct)TempVariables["Statistics"];
				}

			}
			catch (Exception)
			{
			}

			lock (this.StreamMutex)
			{
				if (this.DataWriter != null)
				{
					try
					{
						this.DataWriter.Close();
					}
					catch (Exception)
					{
					}
				}
			}

			FirstPacket = this.GetPacketNr(0);
			LoadedPacketIdx = UInt32.MaxValue;
			LoadedPacketNr = long.MinValue;
			this.parseInProgress = false;

			if (lpc != this.PacketCount)
			{
				this.PacketCount = lpc;
				this.LastPacketParsed = this.PacketCount;
				this.UnfilteredPacketCount = lpc;
				if (this.NumberOfPacketsChanged != null)
					this.NumberOfPacketsChanged(this, 0, lpc, FirstPacket);
			}
			if (this.ParsingCompleteEvent != null)
				this.ParsingCompleteEvent(this, new EventArgs());

			if (this.StatisticDataChangedEvent != null)
				this.StatisticDataChangedEvent(this, null);

		}

		private void FeedbackHandler()
		{
			try
			{
				while (true)
				{
					Monitor.Enter(NotificationQueue);
					if (NotificationQueue.Count == 0)
						Monitor.Wait(NotificationQueue);

					UInt32 idx = (UInt32)NotificationQueue.Dequeue();
					Monitor.Exit(NotificationQueue);

					if (this.DataChangedEvent != null)
						DataChangedEvent(this, idx);
					if (this.ProcessFeedback != null)
						ProcessFeedback(this, this.ProcessStat);
				}
			}
			finally
			{
				// the abort at the end of a parse may land in a handler, outside the lock
				if (Monitor.IsEntered(NotificationQueue))
					Monitor.Exit(NotificationQueue);
			}
		}

		public void Parse(AnalyzerCOMWrapper analyzer, int portHandle)
		{
			// Do not start a reparse while a parse is running..

			if (parseInProgress)
				return;
			while (Prefetcher != null && Prefetcher.IsAlive)
			{
				Prefetcher.Abort();
				Thread.Sleep(1000);
			}

			this.Prefetcher = new System.Threading.Thread(new ThreadStart(PrefetchPackets));

			Prefetcher.Priority = ThreadPriority.Highest;
			Thread.CurrentThread.Priority = ThreadPriority.Lowest;

			int packetCount;
			PacketBufType pb = null;
			Thread FeedbackThread = null;

			try
			{
				Hashtable Variables = new Hashtable();
				Variables["DataInputDevice"] = "PCI Express";

				this.Analyzer = analyzer;
				this.PortHandle = portHandle;

				FeedbackThread = new Thread(new ThreadStart(FeedbackHandler));
				FeedbackThread.Name = "Feedback Distribution Thread";
				FeedbackThread.Start();

				this.InitializeParse(Variables);

				int packetStart;
				Analyzer.PacketRangeGet(portHandle, out packetStart, out packetCount);
				this.FirstPacket = long.MinValue;
				this.PacketCount = (UInt32)(packetCount - packetStart);
				this.UnfilteredPacketCount = this.PacketCount;
				this.PacketQueue.Clear();

				lock (this.PacketQueue)
				{
					this.Prefetcher.Name = "Packet Prefetching Thread";
					this.Prefetcher.Start();
					Monitor.Wait(this.PacketQueue);

					pb = (PacketBufType)PacketQueue.Dequeue();

					Monitor.Pulse(this.PacketQueue);
				}

				this.LastPacketParsed = 0;
				this.FirstPacket = pb.PacketNr;
				if (this.NumberOfPacketsChanged != null)
					this.NumberOfPacketsChanged(this, 0, PacketCount, this.FirstPacket);

				while (pb.Data != null)	// Null indicates end-of-stream
				{
					int cnt = 0;
					byte[] dat = new byte[pb.Count * 8];
					for (int i = 0; i < pb.Count; i++)
					{
						Array.Copy(GlobalFunctions.ByteToBinaryByteArray[(byte)pb.Data.GetValue(i)], 0, dat, cnt, 8);
						cnt += 8;
					}

					this.ProcessStat = (byte)(255 * LastPacketParsed / this.PacketCount);

					this.ParseSinglePacket(pb.Timestamp, pb.XmitTime, pb.PacketNr, this.LastPacketParsed, (byte)(pb.LinkNum >> 1), (byte)(pb.LinkNum & 1),
						dat, null, Variables, false);

					this.LastPacketParsed++;

					if (this.StatisticDataChangedEvent != null && this.LastPacketParsed % 5000 == 0)
					{
						foreach (ProtocolInterface tempProto in ParserProtos)
						{
							Hashtable TempVariables = new Hashtable();
							tempProto.SetVariables(TempVariables, null, null, -2, null, null);
							if (TempVariables.ContainsKey("Statistics"))
								this.StatisticData = (StatisticStruct)TempVariables["Statistics"];
						}
						StatisticDataChangedEvent(this, null);
					}

					lock (this.PacketQueue)
					{
						while (PacketQueue.Count == 0)
							Monitor.Wait(PacketQueue);

						pb = (PacketBufType)PacketQueue.Dequeue();

						if (PacketQueue.Count < 100)
							Monitor.Pulse(PacketQueue);
					}
					Thread.Sleep(0);
				}
			}
			catch (System.IO.IOException)
			{
				MessageBox.Show(Form.ActiveForm, "Unable to store temporary data on disk. Please make sure disk isn'n full or write protected.", "Unable to store temporary data");
			}
			catch (Exception)
			{
				Prefetcher.Abort();
			}
			finally
			{
				try
				{
					Monitor.Exit(this.PacketQueue);
				}
				catch (Exception)
				{
				}
				if (FeedbackThread != null)
					FeedbackThread.Abort();
				this.FinishParse();
			}
		}




		/// <summary>
		/// Find a packet in the database.
		/// </summary>
		/// <param name="packetIdx">
		/// The index of the searched packet.
		/// </param>
		/// <param name="level">
		/// Information hiding level.
		/// 
		/// 0 = hide nothing.
		/// </param>
		/// <returns>
		/// Returns the found packet if packet-index is valid;
		/// an invalid packet otherwise.
		/// </returns>
		public virtual DataTransport GetPacket(UInt32 packetIdx, int level)
		{
			lock (StreamMutex)
			if (this.LoadPacketByIndex(packetIdx))
				return this.ActiveProtocol.GetPacket(0);
			DataTransport Temp = new DataTransport();
			Temp.TransportType = DataTransport.TransportTypes.Invalid;
			return Temp;
		}

		/// <summary>
		/// Removes information from a packet that should be hidden
		/// </summary>
		/// <param name="Data">
		/// The packet to sanitize
		/// </param>
		/// <returns>
		/// The sanitized packet, <code>null</code> if the packet is invalid.
		/// </returns>
		private Object BuildVisualizablePacket(DataTransport Data)
		{
			DataTransport res = new DataTransport();
			object tmpObj, tmpRes;

			switch (Data.TransportType)
			{
				case DataTransport.TransportTypes.Protocol:
					res = (DataTransport)this.BuildVisualizablePacket((DataTransport)Data.ChildElems[0]);
					break;
				case DataTransport.TransportTypes.Layer:
					if (Data.Value == "1")
						res.TransportType = DataTransport.TransportTypes.Visualisation;
					else
						res.TransportType = DataTransport.TransportTypes.Group;
					res.ChildElems = new ArrayList();

					foreach (DataTransport dt in Data.ChildElems)
					{
						tmpObj = BuildVisualizablePacket(dt);
						if (tmpObj != null)
							res.ChildElems.Add(tmpObj);
					}
					break;
				case DataTransport.TransportTypes.Field:
					return Data;
				case DataTransport.TransportTypes.Group:
					res = Data;
					res.ChildElems = new ArrayList();
					foreach (DataTransport dt in Data.ChildElems)
					{
						tmpRes = BuildVisualizablePacket(dt);
						if (tmpRes != null)
							res.ChildElems.Add(tmpRes);
					}
					break;
				case DataTransport.TransportTypes.Invalid:
					return null;
			}
			return res;
		}



		/// <summary>
		/// Returns the number of packets in the database.
		/// </summary>
		/// <param name="level">
		/// Information hiding level. Has no effect on the result.
		/// </param>
		/// <returns>
		/// The number of packets in the database.
		/// </returns>
		public virtual UInt32 NumberOfPackets(int level)
		{
			return this.PacketCount;
		}

		/// <summary>
		/// Returns error message, associated with tag.
		/// </summary>
		/// <param name="packetIdx">
		/// The packet which contains the error-tag.
		/// </param>
		/// <param name="level">
		/// Information hiding level. Has no effect on the result.
		/// </param>
		/// <param name="fieldName">
		/// The Tag to search for
		/// </param>
		/// <returns>
		/// The error message, associated with the Tag.
		/// </returns>
		public virtual string GetError(UInt32 packetIdx, int level, string fieldName)
		{			
			lock (StreamMutex)
			if (this.LoadPacketByIndex(packetIdx))
				return this.ActiveProtocol.GetError(level, fieldName);

			return "";
		}

		/// <summary>
		/// Returns a list of all tags in a packet.
		/// </summary>
		/// <param name="level">
		/// Information hiding level. Has no effect on the result.
		/// </param>
		/// <returns>
		/// A string[]-array of all tags in a packet.
		/// </returns>
		public virtual string[] GetGlobalFieldNames(int level)
		{
			ArrayList Fields = new ArrayList();
			int i;

			for (i = 0; i < this.Protocols.Length; i++)
				if (this.ProtocolUsed[i])
					Fields.AddRange(Protocols[i].GetGlobalFieldNames(0));
			string[] tmp = new string[Fields.Count];
			System.Array.Copy(Fields.ToArray(), tmp, Fields.Count);

			return tmp;
		}

		/// <summary>
		/// Returns the direction of a packet.
		/// </summary>
		/// <param name="packetIdx">
		/// The packet to examine.
		/// </param>
		/// <param name="level">
		/// Information hiding level. Has no effect on the result.
		/// </param>
		/// <returns>
		/// The direction of the packet.
		/// </returns>
		public virtual ProtocolInterface.Direction GetDirection(UInt32 packetIdx, int level)
		{
			lock (StreamMutex)
			if (this.LoadPacketByIndex(packetIdx))
				return this.ActiveProtocol.GetDirection();
			return ProtocolInterface.Direction.DIR_BOTH;
		}

		private bool LoadPacketByIndex(UInt32 packetIdx)
		{
			if (packetIdx >= LastPacketParsed)
				return false;

			// No error => already loaded (nothing to do)
			// packetIdx == UInt32.MaxValue is a flag to keep the current pakket
			if ((LoadedPacketIdx != packetIdx) || (packetIdx == UInt32.MaxValue))
			{
				// keep locked, even if length is changing
				lock (StreamMutex)
				{
					try
					{
						if (DataFiles.PacketIndexReader.BaseStream == null)
							throw new Exception();

						DataFiles.PacketIndexReader.BaseStream.Seek(packetIdx * 8 + DataFiles.PacketIndexStart, 0);

						this.DataReader.Seek(DataFiles.PacketIndexReader.ReadInt64(), 0);

						byte[] temp = new byte[8];
						DataReader.Read(temp, 0, 8);
						UInt64 protoID = BitConverter.ToUInt64(temp, 0);

						LoadedPacketIdx = UInt32.MaxValue;
						LoadedPacketNr = long.MinValue;
						ActiveProtocol = UnsupportedProtocol;

						// Depending on last packet, load appropriate PlugIn
						foreach (ProtocolInterface tempProto in Protocols)
						{
							if (tempProto.ID == protoID)
							{
								bool result;
								try
								{
									result = tempProto.Load(DataReader, 0);
								}
								catch (EndOfStreamException)
								{
									result = true;
								}

								// load works in normal cases, additional check is error management
								if (result)
								{
									ActiveProtocol = tempProto;
									LoadedPacketIdx = packetIdx;
									LoadedPacketNr = ActiveProtocol.PacketNr;
									break;
								}
							}
						}

						// no special protocol found - show the packet as unsupported
						if (ActiveProtocol is ProtocolUnsupported)
							return true;
					}
					catch (Exception)
					{
						// load won't work normaly when file is empty => ignore error
						try 
						{
							this.DataFiles.IndexWriter.Flush();
							this.DataWriter.Flush();
						}
						catch (Exception)
						{
						}

						// Unknown error => reset
						LoadedPacketIdx = UInt32.MaxValue;
						LoadedPacketNr = long.MinValue;
						ActiveProtocol = UnsupportedProtocol;	// restore set state
					}
				}
			}

			// Return if load was successfull or not
			return (packetIdx == LoadedPacketIdx);
		}

		private bool LoadPacketByNr(Int64 packetNr)
		{
			// Use binary search on the packets, but this time
			// defined by the packet-index

			// High and low fields of the window to search in
			Int64 lo = -1;
			Int64 hi = this.PacketCount;

			// Lookup the last loaded packet and check if it's new
			if (this.LoadedPacketNr != packetNr)
			{
				// Dertermine the center of the window
				UInt32 probe = (UInt32)Math.Max(0, packetNr - this.FirstPacket);
				// binary search with at most 100 iterations
				for (int tries = 100; ((this.LoadedPacketNr != packetNr) && (tries > 0)) && (hi - lo > 1); tries--)
				{
					// If probe is outside the packetset, just jump at the end
					if (probe > this.PacketCount-1)
						probe = this.PacketCount-1;

					// Load the packet
					if (this.LoadPacketByIndex(probe))
					{
						int direction = (int)(packetNr - this.LoadedPacketNr);

						// Set the new limits acording to the comparison
						if (direction > 0)
							lo = probe;
						else
							hi = probe;

						// Pick new probe in the window
						probe = (System.UInt32)(lo+((hi-lo)/2));
					}
					else
						probe = this.PacketCount - 1;
					// bin search ends
				}
			}

			// (probably) not found
			if (lo == -1)
				lo = hi;
			else if (hi == this.PacketCount)
				hi = lo;

			if (this.LoadedPacketNr == packetNr)
			{
				// nothing to do - we're fine
			}
			else
			{
				if (this.PacketCount < 1024)
				{
					this.LoadPacketByIndex(0);
					while ((this.LoadedPacketIdx < 1024)
						&& (this.LoadedPacketIdx < this.PacketCount-1)
						&& (this.LoadedPacketNr != packetNr))
					{
						this.LoadPacketByIndex(this.LoadedPacketIdx+1);
					}
				}
				// and finally try the last guess
				if (this.LoadedPacketIdx != packetNr)
					this.LoadPacketByIndex((UInt32)lo);
			}
			return (this.LoadedPacketNr == packetNr);
		}

		private void LoadPacketByTime(Int64 timeStamp)
		{
			Int64 lo = 0, hi = this.PacketCount - 1;
			UInt32 probe = 0;

			this.LoadPacketByIndex(probe);
			while ((long.Parse(this.ActiveProtocol.GetField("Timestamp", 0)) != timeStamp) &&  (hi - lo > 1))
			{
				if (long.Parse(this.ActiveProtocol.GetField("Timestamp", 0)) < timeStamp)
					lo = probe;
				else
					hi = probe;
				probe = (System.UInt32)(lo + ((hi - lo) / 2));

				this.LoadPacketByIndex(probe);
			}
			if (long.Parse(this.ActiveProtocol.GetField("Timestamp", 0)) < timeStamp)
				this.LoadPacketByIndex(probe+1);
		}



		public virtual string[] GetFieldValues(UInt32 packetIdx, int level, string[] fields)
		{
			string[] values = new string[fields.Length];
			for (int i = 0; i < fields.Length; i++)
			{
				values[i] = this.GetField(packetIdx, level, fields[i]);
			}
			return values;
		}
		/// <summary>
		/// Returns the value of a tag in a packet.
		/// </summary>
		/// <param name="packetIdx">
		/// The packet which contains the tag.
		/// </param>
		/// <param name="level">
		/// Information hiding level. Has no effect on the result.
		/// </param>
		/// <param name="fieldName">
		/// The tag to search for
		/// </param>
		/// <returns>
		/// The value of the tag in the packet tagged packet.
		/// </returns>
		public virtual string GetField(UInt32 packetIdx, int level, string fieldName)
		{
			lock (StreamMutex)
			if (this.LoadPacketByIndex(packetIdx))
			{
				if (fieldName == "Line No")
					return packetIdx.ToString();
				else if (fieldName == "Rel. Timestamp")
				{
					if (this.LoadedPacketIdx > 0)
					{
						Int64 Time = 0, Timecurrent = 0;
						try
						{
							Timecurrent = Int64.Parse(this.ActiveProtocol.GetField("Timestamp", 0));
							this.LoadPacketByIndex(this.LoadedPacketIdx - 1);
							Time = Int64.Parse(this.ActiveProtocol.GetField("Timestamp", 0));
						}
						catch (Exception){}
						return String.Format("{0:n0}", Timecurrent - Time);
					}
					else
						return "";
				}
				else if (fieldName == "Idle time")
				{
					Int64 Time = 0, TimeEnd = 0;
					ProtocolInterface.Direction Direction = this.ActiveProtocol.GetDirection();
					try
					{
						TimeEnd = Int64.Parse(this.ActiveProtocol.GetField("Timestamp", 0));
						TimeEnd += Int64.Parse(this.ActiveProtocol.GetField("Transmission time", 0));
						this.LoadPacketByIndex(this.LoadedPacketIdx + 1);
						Time = Int64.Parse(this.ActiveProtocol.GetField("Timestamp", 0));
					}
					catch (Exception){}
					// only count idle time in same direction
					if (this.ActiveProtocol.GetDirection() == Direction)
						if (Time - TimeEnd >= 0)
							return String.Format("{0:n0}", Time - TimeEnd);
						else
							return "";
					else
						return "";
				}
				else if (fieldName == "Timestamp")
				{
					Int64 Time = 0;
					try
					{
						Time = Int64.Parse(this.ActiveProtocol.GetField("Timestamp", 0));
					}
					catch (Exception){}
					
					return String.Format("{0:n0}", Time);
				}
					
				return this.ActiveProtocol.GetField(fieldName, 0);
			}

			// this is needed since otherwise some invalid packets will appear in the beginning
			return "Not yet available";
		}

		/// <summary>
		/// Returns the value of a tag in a packet
		/// </summary>
		/// <param name="packetIdx">
		/// The packet containing the tag.
		/// </param>
		/// <param name="fieldID">
		/// The tag ID to find the value for.
		/// </param>
		/// <returns>
		/// The value of the tag in the packet
		/// </returns>
		public virtual string GetField(UInt32 packetIdx, UInt64 fieldID)
		{
			lock (StreamMutex)
			if (this.LoadPacketByIndex(packetIdx))
				return this.ActiveProtocol.GetField(fieldID);
			// this is needed since otherwise some invalid packets will appear in the beginning
			return "Not yet available";
		}

		/// <summary>
		/// Returns the value of a tag in a packet
		/// </summary>
		/// <param name="packetIdx">
		/// The packet containing the tag.
		/// </param>
		/// <param name="fieldID">
		/// The tag ID to find the value for.
		/// </param>
		/// <param name="dispType">
		/// The displaytype to return the value as. This could for instance
		/// be DISP_RAW, DISP_TEXT or DISP_HEX.
		/// </param>
		/// <returns>
		/// The value of the tag in the packet
		/// </returns>
		public virtual string GetField(UInt32 packetIdx, UInt64 fieldID, ProtocolInterface.DisplayTypes dt)
		{
			lock (StreamMutex)
			if (this.LoadPacketByIndex(packetIdx))
				return this.ActiveProtocol.GetField(fieldID, dt);
			// this is needed since otherwise some invalid packets will appear in the beginning
			return "Not yet available";
		}

		/// <summary>
		/// Returns the packet-type as an enumeration
		/// </summary>
		/// <remarks>
		/// The returned type is exclusively determined by the Stream type -
		/// the return-value of IPacket::packetType is only being used, if the
		/// Stream type hasn't been enumerated.
		/// </remarks>
		/// <param name="packetIdx">
		/// The packet to get the type from.
		/// </param>
		/// <param name="level">
		/// Information hiding level. Has no effect on the result.
		/// </param>
		/// <returns>
		/// The packet type.
		/// </returns>
		public virtual int GetPacketType(UInt32 packetIdx, int level)
		{
			lock (StreamMutex)
			if (this.LoadPacketByIndex(packetIdx))
				return this.ActiveProtocol.GetPacketType(0);
			return 0;
		}

		/// <summary>
		/// Returns the number of transactions in the database
		/// </summary>
		/// <param name="level">
		/// The information hiding level. This parameter has no effect on the result.
		/// </param>
		/// <returns>
		/// The number of transactions in the database.
		/// </returns>
		public virtual UInt32 GetTransactionCount(int level)
		{
			return this.TransactionCount;
		}

		// Retrieve a single transaction by index

		public virtual Transaction GetTransaction(int level, UInt32 nr)
		{
			lock (StreamMutex)
			{
				if (DataFiles.UnfilteredTransactionIndexName != DataFiles.TransactionIndexName)
				{
					Transaction rt2 = new Transaction();
					rt2.AddText("Transactions not available with filters applied");
					return rt2;
				}
				else
				{
					if (nr >= TransactionCount)
						return null;
					Int64 pos = -1;
					try
					{
						DataFiles.TransactionIndexReader.BaseStream.Seek(nr*8+DataFiles.TransactionIndexStart, 0);
						pos = DataFiles.TransactionIndexReader.ReadInt64();
					}
					catch (Exception){}
					Transaction rt = new Transaction();
					if (pos == -1)
						rt.AddText("<-- Transaction-Data not yet available -->");
					else
						try
						{
							DataReader.Seek(pos, 0);
							rt.Load(DataReader);
						}
						catch  (System.IO.IOException)
						{
							rt.AddText("<-- Transaction-Data not yet available -->");
						}
					return rt;
				}
			}
		}




		/// <summary>
		/// Returns a list of all fieldnames in the database.
		/// </summary>
		/// <param name="level">
		/// Information hiding level. Has no effect on the result.
		/// </param>
		/// <returns>
		/// A string[]-array containging all fieldnames in the database.
		/// </returns>
		public virtual string[] GetAllFieldNames(int level)
		{
			int i;

			ArrayList temp = new ArrayList();
			temp.Add("Line No");
			for (i = 0; i < Protocols.Length; i++)
				if (this.ProtocolUsed[i])
					temp.AddRange(Protocols[i].GetAllFields(0));
			temp.Sort();

			for (i = 0; i < temp.Count - 1; i++)
				for (int j = i + 1; j < temp.Count; j++)
				{
					if (temp[i] == temp[j])
					{
						temp.RemoveAt(j);
						j--;
					}
				}

			i = 0;

			if (temp.Contains("Timestamp"))
			{
				temp.Remove("Timestamp");
				temp.Insert(i, "Timestamp");
				i++;
			}
			temp.Insert(i, "Rel. Timestamp");
			i++;
			temp.Insert(i, "Idle time");
			i++;
			if (temp.Contains("Transmission time"))
			{
				temp.Remove("Transmission time");
				temp.Insert(i, "Transmission time");
				i++;
			}
			temp.Insert(i, "-");

			string[] names = new string[temp.Count];
			temp.CopyTo(names);
			return names;
		}




		/// <summary>
		/// Returns a list of all fieldnames the protocols might return.
		/// 
		/// This includes also all the fieldnames which are only set for special packets
		/// (and not used in the current database).
		/// </summary>
		/// <param name="level">
		/// Information hiding level. Has no effect on the result.
		/// </param>
		/// <returns>
		/// A string[]-array containing all fieldnames the protocols might return.
		/// </returns>
		public virtual string[] GetAllPossibleFieldNames(int level)
		{
			int i, j;

			ArrayList temp = new ArrayList();
			temp.Add("Line No");
			temp.Add("Rel. Timestamp");
			temp.Add("Idle time");

			for (i = 0; i < Protocols.Length; i++)
				temp.AddRange(Protocols[i].GetAllFields(0));
			temp.Sort();

			for (i = 0; i < temp.Count - 1; i++)
				for (j = i + 1; j < temp.Count; j++)
				{
					if (temp[i] == temp[j])
					{
						temp.RemoveAt(j);
						j--;
					}
				}

			string[] names = new string[temp.Count];
			temp.CopyTo(names);
			return names;
		}



		public ProtocolInterface.FieldInformation GetFieldType(string field, int level)
		{
			ProtocolInterface.FieldInformation fi = null;
			for (int i = 0; i < this.Protocols.Length; i++)
				if (this.ProtocolUsed[i])
				{
					fi = Protocols[i].GetFieldType(field, 0);
					if (fi != null)
						break;
				}
			return fi;
		}

		public ProtocolInterface.FieldInformation GetFieldType(UInt64 fieldID)
		{
			foreach (ProtocolInterface pi in Protocols)
			{
				if (pi.ID == ((fieldID >> 16) << 16))
					return pi.GetFieldType(fieldID);
			}
			return null;
		}

		public UInt64 GetNextID(UInt64 fieldID)
		{
			foreach (ProtocolInterface pi in Protocols)
			{
				if (pi.ID == ((fieldID >> 16) << 16))
					return pi.GetNextID(fieldID);
			}
			return UInt64.MaxValue;
		}


		/// <summary>
		/// Search in the Database for packets meeting certain criteria.
		/// </summary>
		/// <returns>
		/// The packet-index of the first packet matching all criteria; UInt32.MaxValue
		/// if no packet matches.
		/// </returns>
		public uint Search(System.UInt32 startPacketIdx, ProtocolInterface.SearchConditions[] cond, ProtocolInterface.SearchArgumentLink link, int level)
		{
			if (startPacketIdx == UInt32.MaxValue)
				startPacketIdx = 0;
			
			// search until the last packet
			for (UInt32 idx = startPacketIdx; idx < this.PacketCount; idx++)
			{
				if (ProcessFeedback != null)
					ProcessFeedback(this, (byte)(idx * 255 / this.PacketCount));

				// load the current packet
				lock (StreamMutex)
				if (this.LoadPacketByIndex(idx))
				{
					this.ActiveProtocol.Search(cond, 0);
					switch (link)
					{
						case ProtocolInterface.SearchArgumentLink.and:
							bool evaluatedCondition = true;
							for (int i = 0; i < cond.Length; i++)
							{
								evaluatedCondition &= !(cond[i].Result == cond[i].Negate);
							}
							if (evaluatedCondition)
								return idx;
							break;
						case ProtocolInterface.SearchArgumentLink.or:
							for (int i = 0; i < cond.Length; i++)
							{
								if (cond[i].Result != cond[i].Negate)
								{
									return idx;
								}
							}
							break;
					}
				}
			}
			return UInt32.MaxValue;
		}


		/// <summary>
		/// Returns the mask for a packet
		/// </summary>
		/// <param name="packetIdx">
		/// The packet to search for the mask
		/// </param>
		/// <returns>
		/// A byte[] containing the mask.
		/// </returns>
		public byte[] GetMask(UInt32 packetIdx)
		{
			lock (StreamMutex)
			{
				this.LoadPacketByIndex(packetIdx);
				return this.ActiveProtocol.GetMask(0, null);
			}
		}

		/// <summary>
		/// Returns a Bit-Stream
		/// 
		/// </summary>
		/// <param name="packetIdx">
		/// Look inside this packet
		/// </param>
		/// <returns>
		/// A byte[]-array containing the Bit-stream (one byte represents one bit in the stream)
		/// </returns>
		public byte[] CreateBitStream(UInt32 packetIdx)
		{
			lock (StreamMutex)
			if (this.LoadPacketByIndex(packetIdx))
				return this.ActiveProtocol.CreateBitStream(0, null);
			return new byte[0];
		}

		/// <summary>
		/// Sets the display format for certain data-values.
		/// </summary>
		/// <param name="fieldName">
		/// The field-value
		/// </param>
		/// <param name="displayType">
		/// The display-type (hex, decimal, etc).
		/// </param>
		/// <param name="layer">
		/// The layer to set the display-format on.
		/// </param>
		public void SetDisplayFormat(string fieldName, ProtocolInterface.DisplayTypes displayType, int layer)
		{
			foreach (ProtocolInterface tempProt in Protocols)
			{
				tempProt.SetDisplayFormat(fieldName, displayType, 0);
			}
			if (DataChangedEvent != null)
				DataChangedEvent(this, UInt32.MaxValue);
		}

		/// <summary>
		/// Gets the display format for a layer
		/// </summary>
		/// <param name="fieldName">
		/// The field-name to get the display format for.
		/// </param>
		/// <param name="layer">
		/// The layer to get the display-format for.
		/// </param>
		/// <returns>
		/// The display-format for the layer.
		/// </returns>
		public ProtocolInterface.DisplayTypes GetDisplayFormat(string fieldName, int layer)
		{
			ProtocolInterface.DisplayTypes dt = (ProtocolInterface.DisplayTypes.INVALID);

			foreach (ProtocolInterface tempProt in Protocols)
			{
				dt = tempProt.GetDisplayFormat(fieldName, 0);
				if (dt != ProtocolInterface.DisplayTypes.INVALID)
					break;
			}

			return dt;
		}

		/// <summary>
		/// Exports the database to a text format usable by the AgtProtocolData-pattern generator
		/// in the Plug-Ins.
		/// </summary>
		/// <param name="ranges">
		/// Pairs of first and last packet index to export
		/// </param>
		public string ExportToString(UInt32[] ranges)
		{
			StringBuilder sb = new StringBuilder(4096);
			StringWriter sw = new StringWriter(sb);

			this.Export(sw, ranges);
			return sb.ToString();
		}

		public void Export(string filename, UInt32 firstIndex, UInt32 lastIndex)
		{
			System.IO.StreamWriter sw = null;

			try
			{
				sw = new StreamWriter(filename, false);
				this.Export(sw, new UInt32[] { firstIndex, lastIndex });
			}
			catch (ThreadAbortException)
			{
				if (sw != null)
					sw.Close();
				File.Delete(filename);
			}
		}

		/// <summary>
		/// Exports the database to a text format usable by the AgtProtocolData-pattern generator
		/// in the Plug-Ins.
		/// </summary>
		/// <param name="OutStream">
		/// The output stream to write the data to.
		/// </param>
		/// <param name="ranges">
		/// Pairs of first and last packet index to export
		/// </param>
		protected void Export(TextWriter OutStream, UInt32[] ranges)
		{
			string pr = "";

			try
			{
				OutStream.WriteLine("PCI Express Protocol Data v1.0");
				for (int j = 0; j <= ranges.Length - 2; j += 2)
				{
					UInt32 firstIndex = ranges[j];
					UInt32 lastIndex = ranges[j + 1];
					for (UInt32 i = firstIndex; i < PacketCount && i <= lastIndex; i++)
					lock (StreamMutex)
					{
						// the bit-stream must be extended to the next 8-bit-boundary
						byte[] tempStream = CreateBitStream(i);
						byte[] tempStream2 = new byte[(int)System.Math.Ceiling(tempStream.Length / 8.0) * 8];
						tempStream.CopyTo(tempStream2, 0);

						LoadPacketByIndex(i);

						if (ActiveProtocol.ToString() != pr)
						{
							pr = ActiveProtocol.ToString();
							OutStream.WriteLine("SET:Protocol=" + pr + "\n");
						}

						OutStream.Write("BIN:" + ActiveProtocol.GetField("Timestamp", 0) + "," + ActiveProtocol.GetField("Transmission time", 0) + "," +
							ActiveProtocol.GetField("Packet No", 0) + ",0," + (int)ActiveProtocol.GetDirection() + "," + tempStream.Length + ",");

						for (int j2 = 0; j2 < tempStream2.Length; j2 += 8)
							OutStream.Write(GlobalFunctions.ByteToHexString[tempStream2[j2] << 7 | tempStream2[j2 + 1] << 6 | tempStream2[j2 + 2] << 5 | tempStream2[j2 + 3] << 4 |
								tempStream2[j2 + 4] << 3 | tempStream2[j2 + 5] << 2 | tempStream2[j2 + 6] << 1 | tempStream2[j2 + 7]]);
						OutStream.WriteLine();

						if (ProcessFeedback != null)
							ProcessFeedback(this, (byte)(255 * i / PacketCount));
					}
				}
				OutStream.Close();
			}
			catch (IOException)
			{
				MessageBox.Show(Form.ActiveForm, "Unable to store data on disk. Please make sure disk isn'n full or write protected.", "Unable to store data");
			}
		}

		/// <summary>
		/// Imports the database from a text format usable by the AgtProtocolData-pattern generator
		/// in the Plug-Ins.
		/// </summary>
		/// <param name="importstring">
		/// A string containing the packet data.
		/// </param>
		public void ImportFromString(string importstring)
		{
			StringReader sr = new StringReader(importstring);
			this.Import(sr);
		}

		/// <summary>
		/// Imports the database from a text format usable by the AgtProtocolData-pattern generator
		/// in the Plug-Ins.
		/// </summary>
		/// <param name="filename">
		/// The file to read the data from.
		/// </param>
		public void Import(string fileName)
		{
			StreamReader sr = new StreamReader(fileName);
			Import(sr);
		}

		/// <summary>
		/// Imports the database from a text format usable by the AgtProtocolData-pattern generator
		/// in the Plug-Ins.
		/// </summary>
		/// <param name="InputStream">
		/// A textStream containing the packet-data.
		/// </param>
		protected void Import(TextReader InputStream)
		{
			StreamReader sreader = null;
			if (InputStream is StreamReader)
				sreader = (StreamReader)InputStream;

			string temp = InputStream.ReadLine();

			if (temp != "PCI Express Protocol Data v1.0")
			{
				MessageBox.Show(Form.ActiveForm, "ERROR: Unable to import file, unknown file-format. File may be corrupted.", "Unable to import");
				return;
			}

			try
			{
				Hashtable Variables = new Hashtable();
				this.InitializeParse(Variables);
				Variables["DataInputDevice"] = "PCI Express";

				FirstPacket = long.MinValue;
				LastPacketParsed = 0;

				temp = InputStream.ReadLine();

				while (temp != null)
				{
					if ((sreader != null) && (this.ProcessFeedback != null))
						ProcessFeedback(this, (byte)(sreader.BaseStream.Position * 255 / sreader.BaseStream.Length));

					string[] SetBin = temp.Split(':');

					switch (string.IsInterned(SetBin[0]))
					{
						case "SET":
							string[] FieldValue = SetBin[1].Split('=');
							switch (string.IsInterned(FieldValue[0]))
							{
								case "Protocol":
									Variables["DataInputDevice"] = FieldValue[1];
									break;
							}
							break;
						case "BIN":
							string[] Attributes = SetBin[1].Split(',');
							int Offset = 0;

							if (Attributes.Length == 7)
								Offset = 1;

							int length = int.Parse(Attributes[4 + Offset]);
							byte[] dat = new byte[length];
							byte[] data2 = new byte[Attributes[5 + Offset].Length * 4];

							try
							{
								for (int c = 0; c < Attributes[5 + Offset].Length; c++)
									GlobalFunctions.HexCharToBinaryByteArray[(byte)Attributes[5 + Offset][c]].CopyTo(data2, c * 4);
							}
							catch (Exception)
							{
							}

							System.UInt32 XmitTime = 0;
							if (Offset > 0)
							{
								try
								{
									XmitTime = System.UInt32.Parse(Attributes[1]);
								}
								catch (Exception)
								{
								}
							}


							Array.Copy(data2, 0, dat, 0, length);

							try
							{
								ParseSinglePacket(long.Parse(Attributes[0]), XmitTime, long.Parse(Attributes[1 + Offset]),
									this.LastPacketParsed, byte.Parse(Attributes[2 + Offset]), byte.Parse(Attributes[3 + Offset]),
									dat, null, Variables, false);
								this.LastPacketParsed++;
							}
							catch (Exception)
							{
							}
							break;
					}
					temp = InputStream.ReadLine();
				}
			}
			catch (System.IO.IOException)
			{
				MessageBox.Show(Form.ActiveForm, "Unable to store temporary data on disk. Please make sure disk isn'n full or write protected.", "Unable to store temporary data");
			}
			finally
			{
				try
				{
					Monitor.Exit(PacketQueue);
				}
				catch (Exception)
				{
				}

				this.FinishParse();

				if (DataChangedEvent != null)
					DataChangedEvent(this, UInt32.MaxValue);

				if (NumberOfPacketsChanged != null)
					NumberOfPacketsChanged(this, 0, PacketCount, FirstPacket);

				UnfilteredPacketCount = PacketCount;
			}
		}

		/// <summary>
		/// Imports a Bit-Stream into the database.
		/// </summary>
		/// <param name="packetIdx">
		/// The new index of the packet. If this packet is not at the end of the file,
		/// a copy of the file is created up to this point.
		/// </param>
		/// <param name="data">
		/// A byte-array representing the bit-stream to import.
		/// </param>
		/// <param name="xMask">
		/// For hiding-information. Contains the X-mask of the bits in data.
		/// </param>
		/// <param name="yMask">
		/// For hiding-information. Contains the Y-mask of the bits in data.
		/// </param>
		/// <param name="dir">
		/// For hiding-information. Contains the direction of the bits in data.
		/// </param>
		/// <param name="dataSource">
		/// For hiding-information. Contains the name of the device data is stored for.
		/// </param>
		/// <param name="variables">
		/// Used to tell feedback about packets (timestamp, packet, layer)
		/// Also used to specify the name of the device data is stored for.
		/// </param>
		public void ImportBitStream(uint packetIdx, byte[] data, bool[] xMask, bool[] yMask, byte dir, string dataSource, Hashtable variables)
		{
			byte[] Mask = null;
			if (xMask != null)
			{
				Mask = new byte[xMask.Length];
				for (int i = 0; i < xMask.Length; i++)
				{
					Mask[i] = (byte)((xMask[i] ? 1 : 0) + (yMask[i] ? 2 : 0));
				}
			}
			this.ImportBitStream(packetIdx, data, Mask, dir, dataSource, variables);
		}

		/// <summary>
		/// Imports a Bit-Stream into the database.
		/// </summary>
		/// <param name="packetIdx">
		/// The new index of the packet. If this packet is not at the end of the file,
		/// a copy of the file is created up to this point.
		/// </param>
		/// <param name="data">
		/// A byte-array representing the bit-stream to import.
		/// </param>
		/// <param name="mask">
		/// For hiding-information. Contains the mask of the bits in data.
		/// </param>
		/// <param name="dir">
		/// For hiding-information. Contains the direction of the bits in data.
		/// </param>
		/// <param name="dataSource">
		/// For hiding-information. Contains the name of the device data is stored for.
		/// </param>
		/// <param name="variables">
		/// Used to tell feedback about packets (timestamp, packet, layer)
		/// Also used to specify the name of the device data is stored for.
		/// </param>
		public void ImportBitStream(uint packetIdx, byte[] data, byte[] mask, byte dir, string dataSource, Hashtable variables)
		{
			variables["DataInputDevice"] = dataSource;

			string[] FieldLabels = new string[7], FieldValues = new string[7];

			// we're only importing one packet
			if (DataFileName != null)
			{
				lock (StreamMutex)
				{
					DataWriter = new System.IO.BufferedStream(File.Open(DataFileName, FileMode.Append, FileAccess.Write, FileShare.Read), 1024 * 1024);
					DataFiles.IndexWriter = new System.IO.BufferedStream(File.Open(DataFiles.PacketIndexName, FileMode.Open, FileAccess.Write, FileShare.Read), 1024 * 1024);
					DataFiles.TransIndexWriter = new System.IO.BufferedStream(File.Open(DataFiles.TransactionIndexName, FileMode.Create, FileAccess.Write, FileShare.Read), 1024 * 1024);
					PendingTransactions = new TransactionBuilder(DataWriter, DataFiles.TransIndexWriter);

					DataFiles.IndexWriter.Seek(packetIdx * 8 + DataFiles.PacketIndexStart, SeekOrigin.Begin);
				}
				variables["Protocol"] = new string[7];
				variables["Layer"] = new string[7];
			}
			else
				this.InitializeParse(variables);

			this.ParseSinglePacket(0, 0, packetIdx, packetIdx, 0, dir, data, mask, variables, true);

			this.LastPacketParsed = this.PacketCount;
			this.FinishParse();

			if (DataChangedEvent != null)
				DataChangedEvent(this, packetIdx);
		}

		/// <summary>
		/// Imports a pattern-term into the protocol wrapper (updates protocol lists, etc)
		/// </summary>
		/// <remarks>
		/// Only BIN-Terms are supported (the ones used for patterns)
		/// </remarks>
		/// <param name="packetIdx">
		/// The packet-idx of the packet (updates old packet if it exists).
		/// </param>
		/// <param name="patternTerm">
		/// The pattern-term to import.
		/// </param>
		public void ImportPatternTerm(uint packetIdx, string patternTerm)
		{
			string [] parts = Regex.Split(patternTerm, ":");
			switch (parts[0])
			{
				case "BIN":	// data packet root node
					// import bin data into destination node
					string[] BinArray = Regex.Split(parts[1], ",");

					byte[] Data, Xmask;

					Data = new byte[BinArray[1].Length];
					Xmask = new byte[BinArray[1].Length];

					for (int i = 0; i < BinArray[1].Length; i++)
					{
						Data[i] = (byte)((BinArray[1][i] - 48) & 1);
						Xmask[i] = (byte)((BinArray[1][i] - 48) >> 1);
					}

					// set packet number to 0 (used by pci-packet
					this.FirstPacket = long.MinValue;
					this.PacketCount = 1;
					this.LastPacketParsed = 1;

					// write it to protocol-wrapper
					this.ImportBitStream(packetIdx, Data, Xmask, byte.Parse(BinArray[0]), "PCI Express", new Hashtable());
					break;
			}
		}

		/// <summary>
		/// Exports pattern-term from a packet.
		/// </summary>
		/// <param name="packetIdx">
		/// Packet to export (normally created by ImportPatternTerm, but not nescessary)
		/// </param>
		/// <returns>
		/// The pattern term of the current packet.
		/// </returns>
		public string ExportPatternTerm(uint packetIdx)
		{
			StringBuilder result = new StringBuilder("BIN:");
			result.Append(((byte)this.GetDirection(0,0)).ToString());
			result.Append(",");
			byte[] data = this.CreateBitStream(packetIdx);
			byte[] mask = this.GetMask(packetIdx);
			for (int i = 0; i < data.Length; i++)
				result.Append((char)(48 + data[i] + (mask[i] << 1)));
			return result.ToString();
		}

		/// <summary>
		/// Sets the direction of a packet.
		/// 
		/// This doesn't change the bit-stream of a packet, but is a hint to the plugin,
		/// and the packet is sent only in one direction.
		/// </summary>
		/// <remarks>
		/// Normally calls onDataChange.
		/// </remarks>
		/// <param name="packetIdx">
		/// The packet-index of the packet to change the direction.
		/// </param>
		/// <param name="level">
		/// Has no effect on the result.
		/// </param>
		/// <param name="dir">
		/// The direction.
		/// </param>
		public virtual void SetDirection(uint packetIdx, int level, ProtocolInterface.Direction dir)
		{
			if (this.LoadPacketByIndex(packetIdx))
			{
				ActiveProtocol.SetDirection(0, dir);
				lock(StreamMutex)
				{
					this.DataFiles.PacketIndexReader.BaseStream.Seek(packetIdx * 8 + DataFiles.PacketIndexStart, SeekOrigin.Begin);
					this.DataWriter = new System.IO.BufferedStream(File.Open(this.DataFileName, FileMode.Open, FileAccess.Write, FileShare.Read), 1024 * 1024);
					DataWriter.Seek(this.DataFiles.PacketIndexReader.ReadInt64(), 0);
					DataWriter.Write(BitConverter.GetBytes(ActiveProtocol.ID), 0, 8);
					ActiveProtocol.Save(DataWriter, 0);
					DataWriter.Close();
				}
				if (this.DataChangedEvent != null)
					this.DataChangedEvent(this, packetIdx);
			}
		}

		/// <summary>
		/// Helper function that reparses the Pattern-Term (used when modifying BITs).
		/// </summary>
		/// <param name="packetIdx">
		/// Index of the packet to Reparse.
		/// </param>
		private void ReparsePatternTerm(uint packetIdx)
		{
			byte[] bitStream;
			byte[] mask;

			bitStream = this.CreateBitStream(packetIdx);
			mask = this.GetMask(packetIdx);

			this.ImportBitStream(packetIdx, bitStream, mask, (byte)this.ActiveProtocol.GetDirection(), ActiveProtocol.ToString(), new Hashtable());
		}

		/// <summary>
		/// Sets the value of a field in a packet
		/// </summary>
		/// <param name="fieldName">
		/// The name of the field to change
		/// </param>
		/// <param name="packetIdx">
		/// The packet to look in
		/// </param>
		/// <param name="layer">
		/// The layer (currently not used)
		/// </param>
		/// <param name="val">
		/// The value to change to (based upon the display-format)
		/// </param>
		/// <param name="xMask">
		/// For hiding-information. Contains the X-mask of the bits in data.
		/// </param>
		/// <param name="yMask">
		/// For hiding-information. Contains the Y-mask of the bits in data.
		/// </param>
		public void SetFieldValue(string fieldName, uint packetIdx, int layer, byte[] val, bool[] xMask, bool[] yMask)
		{
			byte[] Mask = null;
			if (xMask != null)
			{
				Mask = new byte[xMask.Length];
				for (int i = 0; i < xMask.Length; i++)
				{
					Mask[i] = (byte)((xMask[i] ? 1 : 0) + (yMask[i] ? 2 : 0));
				}
			}

			if (this.LoadPacketByIndex(packetIdx))
			{
				this.ActiveProtocol.SetField(fieldName, val, Mask, 0);
				this.ReparsePatternTerm(packetIdx);
			}
		}

		/// <summary>
		/// Sets the value of a field in a packet
		/// </summary>
		/// <param name="fieldName">
		/// The name of the field to change
		/// </param>
		/// <param name="packetIdx">
		/// The packet to look in
		/// </param>
		/// <param name="layer">
		/// The layer
		/// </param>
		/// <param name="val">
		/// The value to change to (based upon the display-format)
		/// </param>
		/// <param name="xMask">
		/// For hiding-information. Contains the X-mask of the bits in data.
		/// </param>
		/// <param name="yMask">
		/// For hiding-information. Contains the Y-mask of the bits in data.
		/// </param>
		public void SetFieldValue(UInt64 fieldID, uint packetIdx, int layer, byte[] val, bool[] xMask, bool[] yMask)
		{
			byte[] Mask = null;
			if (xMask != null)
			{
				Mask = new byte[xMask.Length];
				for (int i = 0; i < xMask.Length; i++)
				{
					Mask[i] = (byte)((xMask[i] ? 1 : 0) + (yMask[i] ? 2 : 0));
				}
			}
			
			if (this.LoadPacketByIndex(packetIdx))
			{
				this.ActiveProtocol.SetField(fieldID, val, Mask);
				this.ReparsePatternTerm(packetIdx);
			}
		}

		/// <summary>
		/// Event for DataChange. Passes the packet-idx of the packet which changed.
		/// </summary>
		public event DataChangedEventHandler DataChangedEvent;

		public event FilteringCompleteHandler FilteringCompleteEvent;

		/// <summary>
		/// Clears all filters;
		/// </summary>
		public void ResetFilter(int level)
		{
			try
			{
				if (this.AppliedFilterConds != null && this.AppliedFilterConds.Count > 0)
				{
					this.filterInProgress = true;
					if (this.FilteringBeginEvent != null)
						FilteringBeginEvent(this, new EventArgs());

					// Reset all packet-counters
					this.PacketCount = 0;
					this.TransactionCount = 0;

					// Get rid of the old filtered-files
					this.DataFiles.TransactionIndexReader.Close();
					this.DataFiles.PacketIndexReader.Close();
					File.Delete(this.DataFiles.PacketIndexName);
					File.Delete(this.DataFiles.TransactionIndexName);

					// Restore the unfiltered indices
					this.DataFiles.PacketIndexName = this.DataFiles.UnfilteredPacketIndexName;
					this.DataFiles.TransactionIndexName = this.DataFiles.UnfilteredTransactionIndexName;

					// And open the new ones
					this.DataFiles.PacketIndexReader = new BinaryReader(File.Open(this.DataFiles.PacketIndexName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
					this.DataFiles.TransactionIndexReader = new BinaryReader(File.Open(this.DataFiles.TransactionIndexName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

					// update some other fields
					this.DataFiles.PacketIndexStart = this.DataFiles.UnfilteredPacketIndexStart;
					this.DataFiles.TransactionIndexStart = this.DataFiles.UnfilteredTransactionIndexStart;
					PacketCount = this.UnfilteredPacketCount;
					TransactionCount = this.UnfilteredTransactionCount;
					this.AppliedFilterConds.Clear();
					this.FirstPacket = this.GetPacketNr(0);

					// And tell all about our new database
					if (DataChangedEvent != null)
						DataChangedEvent(this, UInt32.MaxValue);
					if (this.NumberOfPacketsChanged != null)
						NumberOfPacketsChanged(this, 0, this.PacketCount, this.FirstPacket);
					// the FilteringCompleteEvent is sent in the finally clause
				}
			}
			finally
			{
				this.filterInProgress = false;
				if (this.FilteringCompleteEvent != null)
					FilteringCompleteEvent(this, new ProtocolInterface.SearchConditions[0], this.AppliedFilterLink);
			}
		}

		public void RestoreFilter()
		{
			if (this.StoredFilterConds != null)
			{
				this.ResetFilter(0);
				this.SetFilter(this.StoredFilterConds, this.StoredFilterLink, 0);
			}
			else
				MessageBox.Show(null, "ERROR: No previous filter to restore", "No previous filter");
		}

		public void SetFilter(ProtocolInterface.SearchConditions[] cond, ProtocolInterface.SearchArgumentLink link, int level)
		{
			try
			{
				this.filterInProgress = true;
				if (this.FilteringBeginEvent != null)
					FilteringBeginEvent(this, new EventArgs());

				uint NbOfPackets=0;

				// check for duplicates in given list
				ArrayList Check = new ArrayList(cond);
				for (int i = 0; i < Check.Count-1; i++)
					for (int j = i+1; j < Check.Count; j++)
						if (((ProtocolInterface.SearchConditions)Check[i]).CompareTo(Check[j]) == 0)
						{
							Check.RemoveAt(j);
							j--;
						}

				// nothing under applied filters => use given filter
				if (AppliedFilterConds.Count != 0)
				{
					ArrayList Appl;

					// check for duplicates in applied list with given list
					Appl = new ArrayList();
					Appl.AddRange(AppliedFilterConds);
					foreach (ProtocolInterface.SearchConditions cd in Check)
						for (int i = 0; i < Appl.Count; i++)
							if (cd.CompareTo(Appl[i]) == 0)
							{
								Appl.RemoveAt(i);
								i--;
							}

					// no conditions left:
					//   check also applied list for new selections
					//   use only new selections as filter
					// could be simplified by getting applied fields...
					if (Appl.Count == 0)
					{
						Appl.AddRange(Check);
						foreach (ProtocolInterface.SearchConditions cd in AppliedFilterConds)
							for (int i = 0; i < Appl.Count; i++)
								if (cd.CompareTo(Appl[i]) == 0)
								{
									Appl.RemoveAt(i);
									i--;
								}

						// Use the new conditions as filter
						cond = new ProtocolInterface.SearchConditions[Appl.Count];
						Appl.CopyTo(cond);
					}

					// reset if conditions selected
					// apply only the new condition to current filter
					else
					{
						// apply the new filter using old filter
						this.ResetFilter(level);
						this.filterInProgress = true;

						// apply the new filter using only the new filter
						cond = new ProtocolInterface.SearchConditions[Check.Count];
						Check.CopyTo(cond);
					}
				}

				// also check the link...
				if (link != AppliedFilterLink)
				{
					ResetFilter(level);
					this.filterInProgress = true;

					// apply the new filter using only the new filter
					cond = new ProtocolInterface.SearchConditions[Check.Count];
					Check.CopyTo(cond);
				}

				// See if there's anything to do
				if (cond.Length > 0)
				{
					lock (StreamMutex)
					{
						BinaryWriter NewIdxW = null, NewIdxW2 = null;

						try
						{
							// Get a temporary file for writing the index 
							this.DataFiles.PacketIndexName = Path.GetTempFileName();

							// Get a temporary file for writing the transaction-index 
							this.DataFiles.TransactionIndexName = Path.GetTempFileName();

							// Open the the new Packet-Idx-File
							NewIdxW = new BinaryWriter(File.Open(this.DataFiles.PacketIndexName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read));

							// Open the the new Transaction-Idx-File
							NewIdxW2 = new BinaryWriter(File.Open(this.DataFiles.TransactionIndexName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read));

							// Filter each packet
							for (uint PacketIdx = 0; PacketIdx < this.PacketCount; PacketIdx++)
							{
								if (this.ProcessFeedback != null)
									this.ProcessFeedback(this, (byte)(PacketIdx * 255 / PacketCount));

								bool Return = false;

								try // to surpress warnings at program-end
								{
									if (this.DataFiles.PacketIndexReader.BaseStream == null)
										throw new Exception();

									// Position the packetindex at this packet, and move the packet-stream to the right place
									this.DataFiles.PacketIndexReader.BaseStream.Seek(PacketIdx * 8 + DataFiles.PacketIndexStart, 0);
									this.DataReader.Seek(this.DataFiles.PacketIndexReader.ReadInt64(), 0);

									// Depending on last packet, load appropriate PlugIn
									byte[] temp = new byte[8];
									DataReader.Read(temp, 0, 8);
									UInt64 protoID = BitConverter.ToUInt64(temp, 0);

									this.LoadedPacketIdx = UInt32.MaxValue;
									this.LoadedPacketNr = long.MinValue;
									foreach (ProtocolInterface tempProto in Protocols)
									{
										if (tempProto.ID == protoID)
										{
											try
											{
												// seek to position in volume and load packet
												if (tempProto.Load(DataReader, 0))
												{
													tempProto.Search(cond, 0);

													Return = false;

													// This packet is a (possible) candidate
													switch (link)
													{
														case ProtocolInterface.SearchArgumentLink.and:
														{
															// start with true because look for AND conditions
															Return = true;
															for (int i = 0; i < cond.Length; i++)
															{
																Return &= ! (cond[i].Result == cond[i].Negate);
															}
															
															break;
														}
														case ProtocolInterface.SearchArgumentLink.or:
														{
															// start with false because look for OR conditions
															Return = false;
															for (int i = 0; i < cond.Length; i++)
															{
																if (cond[i].Result != cond[i].Negate)
																{
																	Return = true;
																	break;
																}
															}																															
															break;
														}
													}

													// Copy the index with it
													if (Return)
													{
														try 	// Otherwise it will warn when program ends
														{
															this.DataFiles.PacketIndexReader.BaseStream.Seek(PacketIdx * 8L + DataFiles.PacketIndexStart, 0);
															Int64 offset = this.DataFiles.PacketIndexReader.ReadInt64();
															NewIdxW.Write(offset);
															NbOfPackets++;
														}
														catch (Exception){}
													}
													break;
												}
											}
											catch (EndOfStreamException){}
										}
									}
								}
								catch (Exception){}
							}
						}
						finally
						{
							NewIdxW.Close();
							NewIdxW2.Close();

							// switch to new index
							this.PacketCount = NbOfPackets;
							this.TransactionCount = 0;

							// Close old readers
							try
							{
								this.DataFiles.PacketIndexReader.Close();
								this.DataFiles.TransactionIndexReader.Close();
							} 
							catch (Exception) {}

							// Make magic for file-writer
							this.DataFiles.PacketIndexStart = 0;
							this.DataFiles.TransactionIndexStart = 0;

							// Open readers
							this.DataFiles.PacketIndexReader = new BinaryReader(File.Open(this.DataFiles.PacketIndexName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
							this.DataFiles.TransactionIndexReader = new BinaryReader(File.Open(this.DataFiles.TransactionIndexName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

							// Tell view about the changes that occured
							this.FirstPacket = this.GetPacketNr(0);
							if (DataChangedEvent != null)
								DataChangedEvent(this, UInt32.MaxValue);
							if (PacketCount != UnfilteredPacketCount)
								if (this.NumberOfPacketsChanged != null)
									this.NumberOfPacketsChanged(this, 0, this.PacketCount, this.FirstPacket);

							this.AppliedFilterConds.AddRange(cond);
							this.StoredFilterConds = new ProtocolInterface.SearchConditions[this.AppliedFilterConds.Count];
							this.AppliedFilterConds.CopyTo(this.StoredFilterConds);
							this.AppliedFilterLink = link;
							this.StoredFilterLink = this.AppliedFilterLink;

							// save filter to registry
							RegistryKey rk = Registry.CurrentUser.CreateSubKey(REGKEY_USER);
							rk.SetValue("StoredFilterLink", this.AppliedFilterLink.ToString().ToLower());

							BinaryFormatter bf = new BinaryFormatter();
							MemoryStream mems = new MemoryStream();
							bf.Serialize(mems, this.StoredFilterConds);
							rk.SetValue("StoredFilter", mems.GetBuffer());
						}
					}
				}
			}
			finally
			{
				this.filterInProgress = false;
				if (this.FilteringCompleteEvent != null)
					FilteringCompleteEvent(this, this.GetAppliedFilterConditions(), this.AppliedFilterLink);
			}
		}

		public ProtocolInterface.SearchConditions[] GetAppliedFilterConditions()
		{
			ProtocolInterface.SearchConditions[] conds;
			conds = new ProtocolInterface.SearchConditions[this.AppliedFilterConds.Count];
			this.AppliedFilterConds.CopyTo(conds);

			return conds;
		}

		public ProtocolInterface.SearchArgumentLink GetAppliedFilterLink()
		{
			return this.AppliedFilterLink;
		}

		/// <summary> 
		/// Gets the type of the packet. 
		/// </summary>
		/// <returns></returns>
		public string GetPacketTypeName(byte packetType, int level)
		{
			ArrayList temp = new ArrayList();
			string tempstr;
			foreach (ProtocolInterface tempProt in ParserProtos)
			{
				tempstr = tempProt.GetPacketTypeName(packetType, 0);
				if (tempstr != "" && tempstr != null)
					temp.Add(tempstr);
			}
			if (temp.Count > 0)
			{
				string[] tempa = new string[temp.Count];
				temp.CopyTo(tempa);
					return String.Join(",", tempa);
			}
			else
			return packetType.ToString();
		}

		/// <summary>
		/// Returns a unique ID for a fieldname
		/// </summary>
		/// <param name="fieldName">
		/// The fieldname to determine the ID for
		/// </param>
		/// <param name="packetIdx">
		/// The packet-index for the context
		/// </param>
		/// <param name="level">
		/// The layer for the context
		/// </param>
		/// <returns>
		/// A (constant) fieldID for the fieldName
		/// </returns>
		public UInt64 GetIDforFieldName(string fieldName, uint packetIdx, int level)
		{
			lock (StreamMutex)
			if (LoadPacketByIndex(packetIdx))
				return ActiveProtocol.GetIDforFieldName(fieldName, 0);
			return UInt64.MaxValue;
		}

		public Int64 GetLastPacket()
		{
			Int64 packetNr = GetPacketNr(PacketCount - 1);

			return (packetNr == Int64.MinValue) ? (PacketCount - 1 + FirstPacket) : packetNr;
		}

		public Int64 GetFirstPacket()
		{
			return FirstPacket;
		}

		public UInt32 GetIndexForPacketNr(Int64 packetNr)
		{
			lock (StreamMutex)
			{
				LoadPacketByNr(packetNr);
				return LoadedPacketIdx;
			}
		}

		public Int64 GetPacketNr(UInt32 packetIdx)
		{
			lock (StreamMutex)
			if (LoadPacketByIndex(packetIdx))
				return ActiveProtocol.PacketNr;

			return Int64.MinValue;
		}

		public UInt32 InsertPacket(uint packetIdx, Int64 packetNr, byte[] data, bool[] xMask, bool[] yMask, byte direction, string dataSource, Hashtable variables)
		{
			// Add dataInputDevice, otherwise filtering on this field won't work
			variables["DataInputDevice"] = dataSource;

			uint offset = 0;
			byte[] Mask = null;
			if (xMask != null)
			{
				Mask = new byte[xMask.Length];
				for (int i = 0; i < xMask.Length; i++)
				{
					Mask[i] = (byte)((xMask[i] ? 1 : 0) + (yMask[i] ? 2 : 0));
				}
			}

			// we're only importing one packet
			if (this.DataFileName != null)
			{
				lock (StreamMutex)
				{
					this.DataWriter = new System.IO.BufferedStream(File.Open(this.DataFileName, FileMode.Append, FileAccess.Write, FileShare.Read), 1024 * 1024);

					string tempIndexName = Path.GetTempFileName();
					this.DataFiles.IndexWriter = new System.IO.BufferedStream(File.Open(tempIndexName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite), 1024 * 1024);

					BinaryReader old = new BinaryReader(File.Open(this.DataFiles.PacketIndexName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

					for (offset = 0; offset < packetIdx && offset < this.PacketCount; offset++)
						this.DataFiles.IndexWriter.Write(old.ReadBytes(8), 0, 8);

					// same for transaction-index
					string tempTransactionIndexName = Path.GetTempFileName();
					this.DataFiles.TransIndexWriter = new System.IO.BufferedStream(File.Open(tempTransactionIndexName, FileMode.Create, FileAccess.Write, FileShare.Read), 1024 * 1024);

					BinaryReader old2 = new BinaryReader(File.Open(this.DataFiles.TransactionIndexName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

					while (old2.BaseStream.Position != old2.BaseStream.Length)
						this.DataFiles.TransIndexWriter.Write(old2.ReadBytes(8), 0, 8);
					old2.Close();
					
					PendingTransactions = new TransactionBuilder(DataWriter, this.DataFiles.TransIndexWriter);

					variables["Protocol"] = new string[7];
					variables["Layer"] = new string[7];

					this.ParseSinglePacket(0, 0, packetNr, packetIdx, 0, direction, data, Mask, variables, true);

					while (old.BaseStream.Length != old.BaseStream.Position)
						this.DataFiles.IndexWriter.Write(old.ReadBytes(8), 0, 8);
					old.Close();

					// delete old file if temporary
					if (this.DataFiles.IsTempPacketIndex)
					{
						try
						{
							this.DataFiles.PacketIndexReader.Close();
							File.Delete(this.DataFiles.PacketIndexName);
						}
						catch (Exception)
						{
						}
					}

					// refresh value
					this.DataFiles.PacketIndexStart = 0;
					this.DataFiles.PacketIndexName = tempIndexName;
					this.DataFiles.IsTempPacketIndex = true;
					this.DataFiles.PacketIndexReader = new BinaryReader(File.Open(this.DataFiles.PacketIndexName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

					// delete old file if temporary
					if (this.DataFiles.IsTempTransactionIndex)
					{
						try
						{
							this.DataFiles.TransactionIndexReader.Close();
							File.Delete(this.DataFiles.TransactionIndexName);
						}
						catch (Exception)
						{
						}
					}

					// refresh value
					this.DataFiles.TransactionIndexStart = 0;
					this.DataFiles.TransactionIndexName = tempTransactionIndexName;
					this.DataFiles.IsTempTransactionIndex = true;
					this.DataFiles.TransactionIndexReader = new BinaryReader(File.Open(this.DataFiles.TransactionIndexName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));


					this.LastPacketParsed = this.PacketCount;
					this.FinishParse();
				}
			}
			else
			{
				this.InitializeParse(variables);
				this.ParseSinglePacket(0, 0, packetNr, packetIdx, 0, direction, data, Mask, variables, true);

				this.LastPacketParsed = this.PacketCount;
				this.FinishParse();
			}

			if (this.DataChangedEvent != null)
				this.DataChangedEvent(this, UInt32.MaxValue);

			return offset;
		}

		public void RemovePacket(uint packetIdx)
		{
			if (this.DataFileName != null)
			{
				lock (StreamMutex)
				{
					UInt32 i;
					string tempIndexName = Path.GetTempFileName();
					this.DataFiles.IndexWriter = new BufferedStream(File.Open(tempIndexName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite), 1024 * 1024);
					BinaryReader old = new BinaryReader(File.Open(this.DataFiles.PacketIndexName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

					for (i = 0; i < this.PacketCount; i++)
						if (i != packetIdx)
							this.DataFiles.IndexWriter.Write(old.ReadBytes(8), 0, 8);
						else
							old.ReadInt64();

					old.Close();

					// delete old file if temporary
					if (this.DataFiles.IsTempPacketIndex)
					{
						try
						{
							this.DataFiles.PacketIndexReader.BaseStream.Close();
							File.Delete(this.DataFiles.PacketIndexName);
						}
						catch (Exception)
						{
						}
					}

					// refresh value
					this.DataFiles.PacketIndexStart = 0;
					this.DataFiles.PacketIndexName = tempIndexName;
					this.DataFiles.IsTempPacketIndex = true;
					this.DataFiles.PacketIndexReader = new BinaryReader(File.Open(this.DataFiles.PacketIndexName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

					this.PacketCount = (uint)(this.DataFiles.IndexWriter.Length / 8);
					this.UnfilteredPacketCount = this.PacketCount;
					this.DataFiles.IndexWriter.Flush();
					this.DataFiles.IndexWriter.Close();

					if (this.NumberOfPacketsChanged != null)
						NumberOfPacketsChanged(this, 0, this.PacketCount, FirstPacket);
					this.LoadedPacketIdx = UInt32.MaxValue;
					this.LoadedPacketNr = long.MinValue;

					if (this.ParsingCompleteEvent != null)
						this.ParsingCompleteEvent(this, new EventArgs());

					if (this.DataChangedEvent != null)
						this.DataChangedEvent(this, UInt32.MaxValue);
				}
			}
		}

		public void RemovePacket(uint[] packetIdx)
		{
			ArrayList packets = new ArrayList(packetIdx);

			if (this.DataFileName != null)
			{
				lock (StreamMutex)
				{
					uint i;
					string tempIndexName = Path.GetTempFileName();
					this.DataFiles.IndexWriter = new BufferedStream(File.Open(tempIndexName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite), 1024 * 1024);
					BinaryReader old = new BinaryReader(File.Open(this.DataFiles.PacketIndexName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

					for (i = 0; i < this.PacketCount; i++)
						if (! packets.Contains(i))
							this.DataFiles.IndexWriter.Write(old.ReadBytes(8), 0, 8);
						else
							old.ReadInt64();

					old.Close();

					// delete old file if temporary
					if (this.DataFiles.IsTempPacketIndex)
					{
						try
						{
							this.DataFiles.PacketIndexReader.BaseStream.Close();
							File.Delete(this.DataFiles.PacketIndexName);
						}
						catch (Exception)
						{
						}
					}

					// refresh value
					this.DataFiles.PacketIndexStart = 0;
					this.DataFiles.PacketIndexName = tempIndexName;
					this.DataFiles.IsTempPacketIndex = true;
					this.DataFiles.PacketIndexReader = new BinaryReader(File.Open(this.DataFiles.PacketIndexName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

					this.PacketCount = (uint)(this.DataFiles.IndexWriter.Length / 8);
					this.UnfilteredPacketCount = this.PacketCount;
					this.DataFiles.IndexWriter.Flush();
					this.DataFiles.IndexWriter.Close();

					if (this.NumberOfPacketsChanged != null)
						NumberOfPacketsChanged(this, 0, this.PacketCount, FirstPacket);
					this.LoadedPacketIdx = UInt32.MaxValue;
					this.LoadedPacketNr = long.MinValue;

					if (this.ParsingCompleteEvent != null)
						this.ParsingCompleteEvent(this, new EventArgs());

					if (this.DataChangedEvent != null)
						this.DataChangedEvent(this, UInt32.MaxValue);
				}
			}
		}

		public void PushFilteredStream()
		{
			lock (StreamMutex)
			{
				this.PushedFilteredPacketCount = this.PacketCount;
				this.DataFiles.PushedFilteredPacketIndexName = this.DataFiles.PacketIndexName;
				this.DataFiles.PushedFilteredPacketIndexStart = this.DataFiles.PacketIndexStart;
				this.DataFiles.PushedFilteredPacketIndexReader = this.DataFiles.PacketIndexReader;

				this.DataFiles.PacketIndexName = this.DataFiles.UnfilteredPacketIndexName;
				this.DataFiles.PacketIndexStart = this.DataFiles.UnfilteredPacketIndexStart;
				this.DataFiles.PacketIndexReader = new BinaryReader(File.Open(this.DataFiles.PacketIndexName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
				this.PacketCount = this.UnfilteredPacketCount;
			}
		}

		public void PopFilteredStream()
		{
			lock (StreamMutex)
			{
				if (this.DataFiles.PushedFilteredPacketIndexReader != null)
				{
					// the reader PushFilteredStream opened on the unfiltered index
					this.DataFiles.PacketIndexReader.Close();
					this.DataFiles.PacketIndexName = this.DataFiles.PushedFilteredPacketIndexName;
					this.DataFiles.PacketIndexStart = this.DataFiles.PushedFilteredPacketIndexStart;
					this.DataFiles.PacketIndexReader = this.DataFiles.PushedFilteredPacketIndexReader;
					this.DataFiles.PushedFilteredPacketIndexReader = null;
					this.PacketCount = this.PushedFilteredPacketCount;
				}
			}
		}

		public StatisticStruct GetStatistics()
		{
			return this.StatisticData;
		}

		public event StatisticDataChangedEventHandler StatisticDataChangedEvent;



		public enum EAgtMarkerType
		{
			TYPE_GLOBAL,
			TYPE_LOCAL,
		}

		public enum EAgtMarkerSubType
		{
			SUBTYPE_GENERAL,
			SUBTYPE_SYSTEM_TRIGGER,
			SUBTYPE_MODULE_TRIGGER,
			SUBTYPE_FOUND,
			SUBTYPE_BEGIN,
			SUBTYPE_END,
		}


		public enum EAgtMarkerMode
		{
			MODE_TIME,
			MODE_SAMPLE,
			MODE_VALUE,
		}

		public enum EAgtMarkerProp
		{
			MARKER_LOCK_IN_VIEWER,
			MARKER_LOCK_TO_RELATIVE,
			MARKER_SHOW,
			MARKER_SNAP_TO_EDGE,
		}

		public enum EAgtMarkerPropString
		{
			MARKER_NAME,
			SHORT_MARKER_NAME,
			MARKER_COMMENT,
		}

		public enum EAgtMarkerCapability
		{
			ALLOW_RENAME,
			ALLOW_DELETE,
			ALLOW_BACKGROUND_COLOR,
			ALLOW_LOCK_IN_VIEWER,
			ALLOW_LOCK_TO_RELATIVE,
			ALLOW_HIDE,
			ALLOW_COMMENTS,
			ALLOW_POSITION,
			ALLOW_TIME,
			ALLOW_SAMPLE,
			ALLOW_VALUE,
			ALLOW_FOREGROUND_COLOR,
			ALLOW_SNAP_TO_EDGE,
		}

		public enum EAgtMarkerColorPlacement
		{
			MARKER_BACKGROUND_COLOR,
			MARKER_FOREGROUND_COLOR,
		}

		private struct MarkerStruct
		{
			public EAgtMarkerType Type;
			public EAgtMarkerSubType SubType;
			public string Comment;
			public string Name;
			public string ShortName;
			public double Time;
		}

		public struct StatisticStruct
		{
			public string Name;
			public int Val;
			public ProtocolInterface.SearchConditions[] FilterCond;
			public StatisticStruct[] Child;
		}

		public int[] MarkersList()
		{
			int[] List = new int[Markers.Keys.Count];
			Markers.Keys.CopyTo(List, 0);
			return List;
		}

		public int MarkerAdd(EAgtMarkerType markerType, EAgtMarkerSubType markerSubType, string markerName)
		{
			int i = 0;
			for (;Markers.ContainsKey(i); i++);
			MarkerStruct Marker = new MarkerStruct();
			Marker.Type = markerType;
			Marker.SubType = markerSubType;
			Marker.Name = markerName;
			Marker.Comment = "";
			Marker.ShortName = "M" + (i % 10);
			Markers[i] = Marker;
			if (MarkerChangedEvent != null)
				MarkerChangedEvent(this, new EventArgs());
			return i;
		}

		public void MarkerDelete(int markerHandle)
		{
			Markers.Remove(markerHandle);
			if (MarkerChangedEvent != null)
				MarkerChangedEvent(this, new EventArgs());
		}

		public void MarkerCapabilitySet(int markerHandle, EAgtMarkerCapability capability, int val)
		{
		}

		public int MarkerCapabilityGet(int markerHandle, EAgtMarkerCapability capability)
		{
			return 0;
		}

		public void MarkerPropSet(int markerHandle, EAgtMarkerProp prop, int val)
		{
		}

		public int MarkerPropGet(int markerHandle, EAgtMarkerProp prop)
		{
			return 0;
		}

		public void MarkerPropSetString(int markerHandle, EAgtMarkerPropString prop, string val)
		{
			MarkerStruct Marker = (MarkerStruct)Markers[markerHandle];
			switch (prop)
			{
				case EAgtMarkerPropString.MARKER_COMMENT: Marker.Comment = val; break;
				case EAgtMarkerPropString.MARKER_NAME: Marker.Name = val; break;
				case EAgtMarkerPropString.SHORT_MARKER_NAME: Marker.ShortName = val; break;
			}
			Markers[markerHandle] = Marker;
			if (MarkerChangedEvent != null)
				MarkerChangedEvent(this, new EventArgs());
		}

		public string MarkerPropGetString(int markerHandle, EAgtMarkerPropString prop)
		{
			MarkerStruct Marker = (MarkerStruct)Markers[markerHandle];
			switch (prop)
			{
				case EAgtMarkerPropString.MARKER_COMMENT: return Marker.Comment;
				case EAgtMarkerPropString.MARKER_NAME: return Marker.Name;
				case EAgtMarkerPropString.SHORT_MARKER_NAME: return Marker.ShortName;
			}
			return null;
		}

		public void MarkerSetColor(int markerHandle, EAgtMarkerColorPlacement markerColorPlacement, int red, int green, int blue)
		{
		}

		public void MarkerGetColor(int markerHandle, EAgtMarkerColorPlacement markerColorPlacement, out int red, out int green, out int blue)
		{
			red = 0;
			green = 0;
			blue = 0;
		}

		public void MarkerSetStackingOrder(int markerHandle, int stackingOrder)
		{
		}

		public void MarkerRaiseToTopOfStackingOrder(int markerHandle)
		{
		}

		public void MarkerLowerToBottomOfStackingOrder(int markerHandle)
		{
		}

		public void MarkerSetTimePosition(int markerHandle, double timePosition)
		{
			MarkerStruct Marker = (MarkerStruct)Markers[markerHandle];
			Marker.Time = timePosition;
			Markers[markerHandle] = Marker;
			if (MarkerChangedEvent != null)
				MarkerChangedEvent(this, new EventArgs());
		}

		public void MarkerSetTimePosition(int markerHandle, uint packetIdx)
		{
			MarkerStruct Marker = (MarkerStruct)Markers[markerHandle];
			Marker.Time = double.Parse(Regex.Replace(GetField(packetIdx, 0, "Timestamp"), @"\.", ""));
			Markers[markerHandle] = Marker;
			if (MarkerChangedEvent != null)
				MarkerChangedEvent(this, new EventArgs());
		}

		public double MarkerGetTimePosition(int markerHandle)
		{
			return ((MarkerStruct)Markers[markerHandle]).Time;
		}

		public int MarkerGet(uint packetIdx)
		{
			try
			{
				double lastpacket = double.MinValue;
				double packet = double.Parse(Regex.Replace(GetField(packetIdx, 0, "Timestamp"), @"\.", ""));
				if (packetIdx > 0)
					lastpacket = double.Parse(Regex.Replace(GetField(packetIdx - 1, 0, "Timestamp"), @"\.", ""));
				foreach (int handle in MarkersList())
				{
					double marker = MarkerGetTimePosition(handle);

					if ((marker > lastpacket) && (marker <= packet))
						return handle;
				}
			}
			catch (FormatException){}
			return -1;
		}

		public uint MarkerSearchNext(uint packetIdx)
		{
			try
			{
				double last = double.Parse(GetField(packetIdx, 0, "Timestamp"));
				MarkerStruct next = new MarkerStruct();
				next.Time = double.MaxValue;
				foreach (MarkerStruct Marker in Markers.Values)
					if ((Marker.Time < next.Time) && (Marker.Time > last))
						next = Marker;
				if (next.Time != double.MaxValue)
				{
					lock (StreamMutex)
					{
						LoadPacketByTime((long)next.Time);
						return LoadedPacketIdx;
					}
				}
			}
			catch (FormatException){}
			return UInt32.MaxValue;
		}

		public uint MarkerSearchPrev(uint packetIdx)
		{
			try
			{
				if (packetIdx > 0)
				{
					double last = double.Parse(GetField(packetIdx - 1, 0, "Timestamp"));
					MarkerStruct next = new MarkerStruct();
					next.Time = double.MinValue;
					foreach (MarkerStruct Marker in Markers.Values)
						if ((Marker.Time > next.Time) && (Marker.Time <= last))
							next = Marker;
					if (next.Time != double.MinValue)
					{
						lock (StreamMutex)
						{
							LoadPacketByTime((long)next.Time);
							return LoadedPacketIdx;
						}
					}
				}
			}
			catch (FormatException){}
			return UInt32.MaxValue;
		}

		public event MarkerChangedEventHandler MarkerChangedEvent;
	}
}
