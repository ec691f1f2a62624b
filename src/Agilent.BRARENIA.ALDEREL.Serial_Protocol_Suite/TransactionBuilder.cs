using System;
using System.IO;
using System.Collections;

namespace Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite
{
	public class TransactionBuilder
	{
		private Transaction ActiveTransaction;
		private System.Collections.Hashtable Transactions;
		private Stream TransIndexWriter;
		private bool TransactionCanceled; // indicates whether current transaction shall be evaluated or discarded.
		private System.IO.Stream TransactionWriter;



		public TransactionBuilder(System.IO.Stream transactionWriter, System.IO.Stream transIndexWriter)
		{
			this.TransactionWriter = transactionWriter;
			this.TransIndexWriter = transIndexWriter;
			this.Transactions = new Hashtable();
			this.ActiveTransaction = new Transaction(); // create new one
			this.TransactionCanceled = false; // reset this indicator
		}

		/// <summary>
		/// Removes all info in the current transaction
		/// </summary>
		public void ClearTransaction()
		{
			ActiveTransaction = new Transaction(); // create new one
			this.TransactionCanceled = false; // reset this indicator
		}

		/// <summary>
		/// Stops saving this transaction to the Transaction file
		/// </summary>
		public void CancelTransaction()
		{
			TransactionCanceled = true; // indicates whether current transaction shall be evaluated or discarded.
		}

        public void AddText(string text)
        {
			ActiveTransaction.AddText(text);
        }

		public void AddPacket(Int64 nr)
		{
			ActiveTransaction.AddPacket(nr);
		}

		public void StartTransaction(Int64 timestamp)
		{
			ActiveTransaction.Start(timestamp);
		}

		public void SetNr(Int64 nr)
		{
			// A transaction already waits under this number: either it is finished and gets
			// flushed, or the active data continues it.
			if (Transactions.ContainsKey(nr))
			{
				if (this.ActiveTransaction.IsStarted || ((Transaction)Transactions[nr]).IsStopped)
				{
					((Transaction)Transactions[nr]).Save(this.TransactionWriter, true); // save finalized transaction
					if (!this.TransactionCanceled)
						this.ActiveTransaction.SetIndex(TransIndexWriter); // make index entry for saving this new transaction
				}
				else
				{
					// Neither started nor stopped means the active part continues the stored one.
					Transaction unfinishedTransaction = (Transaction)Transactions[nr];
					if (this.TransactionCanceled)
						unfinishedTransaction.Cancel();
					else
					{	// append the new Info to the unfinished transaction
						unfinishedTransaction.Append(this.ActiveTransaction);
						// From here on the merged transaction receives further texts, packets and
						// stop time.
						this.ActiveTransaction = unfinishedTransaction;
					}
				}
			}
			else
			{
				// save transaction for the 1st time
				if (!TransactionCanceled)
				ActiveTransaction.SetIndex(TransIndexWriter);
			}

			// A cancelled number is dropped, so later flushes never save it.
			if (this.TransactionCanceled) // cancel specified transaction
				Transactions.Remove(nr);
			else
				Transactions[nr] = ActiveTransaction;
		}

		public void StopTransaction(Int64 timestamp)
		{
			ActiveTransaction.Stop(timestamp);
		}

		/// <summary>
		/// scans the HashTable for transaction that are "stopped"
		/// and writes them to a file.
		/// </summary>
        public void StoreCompletedTransactions()
        {
			ArrayList completedKeys = new ArrayList();
			foreach (DictionaryEntry entry in Transactions)
			{
				Transaction transaction = (Transaction)entry.Value;
				if (transaction.IsStopped)
				{
					transaction.Save(this.TransactionWriter, true);
					completedKeys.Add(entry.Key);
				}
			}
			// Keys are removed after the loop because a Hashtable cannot change while it is
			// enumerated.
			foreach (object key in completedKeys)
				Transactions.Remove(key);
        }

        /// <summary>
		/// scans the HashTable for transaction
		/// and writes them to a file, regardless whether they are "stopped"
		/// </summary>
        public void StoreAllTransactions()
        {
			foreach (Transaction transaction in Transactions.Values)
				transaction.Save(this.TransactionWriter, true);
			Transactions.Clear();
        }
    }
}
