using System;
using System.Collections;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	public class Transaction
	{
		#region Properties and Variables
		// Private attributes, to hold transaction information
		// this is used to write a index update
		private System.IO.Stream IndexWriter;
        private Int64 IndexPosition;
        private ArrayList packets;
		private System.Text.StringBuilder summary;

		/// <summary>
		/// Stop and Start time of this transaction
		/// </summary>
		private Int64 stopTime;
        private Int64 startTime;
        // Public Properties, for accessing transaction information
        public string Summary { get { return summary.ToString(); } }
		public ArrayList Packets { get { return packets; } }		
		public bool IsStarted { get { return this.startTime != 0; } }
        public bool IsStopped { get { return stopTime != 0; } }
        public Int64 StopTime { get { return stopTime; } }
		#endregion

		#region Constructors
		public Transaction() // default constructor
        {
			IndexWriter = null;
            this.IndexPosition = -1;
			packets = new ArrayList();
            startTime = 0;
            stopTime = 0;
			summary = new System.Text.StringBuilder();
        }
		#endregion

		#region Evaluation of Transaction Information

		public void SetIndex(System.IO.Stream indexWriter)
		{
			this.IndexWriter = indexWriter; 
			IndexPosition = indexWriter.Position;
			// Eight 0xFF bytes reserve this transaction's slot; Save later overwrites them with
			// the data offset.
			indexWriter.Write(new byte[] { 0xFF,0xFF,0xFF,0xFF ,0xFF,0xFF,0xFF,0xFF}, 0, 8); // placeholder until the position of the actual data block in the stream is known
		}
		/// <summary>
		/// Wirte 0xFE to index stream to indicate this transaction is deleted.
		/// </summary>
		public void Cancel()
		{
			// -1 means SetIndex was never called, so there is no index slot to mark.
			if (this.IndexPosition != -1)
			{
                this.IndexWriter.Seek(IndexPosition, System.IO.SeekOrigin.Begin);
				this.IndexWriter.Write(new byte[]{0xFE,0xFF,0xFF,0xFF ,0xFF,0xFF,0xFF,0xFF}, 0, 8); // mark this transaction as being deleted
				// Returning to the end keeps later index entries appending after the existing
				// ones.
				this.IndexWriter.Seek(0, System.IO.SeekOrigin.End);

			}

		}

		/// <summary>
		/// Summary text is joined with ", " and packets are appended; the start time stays this
		/// transaction's own, the stop time becomes the other's.
		/// </summary>
		public void Append(Transaction newTransaction)
		{
			this.AddText(newTransaction.Summary);
			this.packets.AddRange(newTransaction.Packets);
			this.stopTime = newTransaction.StopTime;
		}

		public void Start(Int64 timestamp) { startTime = timestamp; }
		public void Stop(Int64 timestamp) { stopTime = timestamp; }

		public void AddText(string text) // ad another text
		{
			if (this.summary.Length > 0) summary.Append(", "); // if another text already exists then prefix with a comma: ", "
			summary.Append(text); // add new text at the end...
		}

		/// <summary>
		/// Adds a packet index to the transaction
		/// </summary>
		/// <param name="packetIndex"></param>
		public void AddPacket(Int64 packetIndex)
		{
			packets.Add(packetIndex);
		}

		#endregion

		#region Transaction File Management
		public void Save(System.IO.Stream transactionWriter, bool writeIndex)
		{
			if (writeIndex)
			{
				// run back in the index file and update position of this transaction
                this.IndexWriter.Seek(IndexPosition, System.IO.SeekOrigin.Begin);
                // The data offset is taken before anything is written, so the index points at the
                // start of this record.
                this.IndexWriter.Write(BitConverter.GetBytes(transactionWriter.Position), 0, 8);
				this.IndexWriter.Seek(0, System.IO.SeekOrigin.End);
			}

			// Record layout: start (8), stop (8), summary length (2), ASCII summary, packet count
			// (1), then 8 bytes per packet.
			transactionWriter.Write(BitConverter.GetBytes(startTime), 0, 8);
			transactionWriter.Write(BitConverter.GetBytes(stopTime), 0, 8);
			byte[] summaryBytes = System.Text.Encoding.ASCII.GetBytes(summary.ToString());
			// Only the low two bytes of the length are kept, so a summary longer than 65535 bytes
			// breaks the record.
			transactionWriter.Write(BitConverter.GetBytes(summaryBytes.Length), 0, 2);
			transactionWriter.Write(summaryBytes, 0, summaryBytes.Length);
			// The count is truncated to one byte; with 256 packets it reads back as 0 while 256
			// indices are still written.
			transactionWriter.WriteByte((byte)packets.Count);
			foreach(Int64 packetIndex in packets)
				transactionWriter.Write(BitConverter.GetBytes(packetIndex), 0, 8);
		}

		public void Load(System.IO.Stream TransactionReader)
		{
			byte[] buffer = new byte[18];
			// 18 bytes are the two timestamps plus the 2-byte summary length.
			TransactionReader.Read(buffer, 0, 18);
			this.startTime = BitConverter.ToInt64(buffer, 0);
			this.stopTime = BitConverter.ToInt64(buffer, 8);
			int textLength = BitConverter.ToInt16(buffer, 16);
			byte[] textBuffer = new byte[textLength];
			TransactionReader.Read(textBuffer, 0, textLength);
			this.summary = new System.Text.StringBuilder(System.Text.Encoding.ASCII.GetString(textBuffer));
			// At end of stream ReadByte returns -1, which makes the array size negative.
			int packetCount = TransactionReader.ReadByte();
			buffer = new byte[packetCount * 8];
			TransactionReader.Read(buffer, 0, packetCount * 8);
			this.packets.Clear();
			for (int i = 0; i < packetCount; i++)
				this.packets.Add(BitConverter.ToInt64(buffer, i * 8));
		}
		#endregion

		public string FirstPacket()
		{
			// Pads the first packet index with leading zeros to 99 digits; throws when there are
			// no packets.
			return string.Format("{0:d99}", this.packets[0]);
		}

		public override string ToString()
		{
			return this.startTime + ": " + this.Summary;
		}
    } // end of class Transaction
} // end of namespace
