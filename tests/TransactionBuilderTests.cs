/*
 * Drives TransactionBuilder over two in-memory streams, one for transaction data and one for the
 * index, and checks what it stores: a stopped transaction reads back through Transaction.Load, and
 * a cancelled one leaves only a mark in the index.
 */
using System;
using System.IO;
using Agilent.BRARENIA.ALDEREL.Serial_Protocol_Suite;
using Xunit;

public class TransactionBuilderTests
{
	[Fact]
	public void StoppedTransactionIsWrittenWithItsIndexAndReadsBack()
	{
		MemoryStream data = new MemoryStream(), index = new MemoryStream();
		TransactionBuilder builder = new TransactionBuilder(data, index);
		builder.StartTransaction(10);
		builder.AddText("MRd");
		builder.AddPacket(3);
		builder.SetNr(1);
		// Text and packets added before ClearTransaction still show in the summary and packet list
		// that are read back.
		builder.ClearTransaction();
		builder.AddText("CplD");
		builder.AddPacket(7);
		builder.StopTransaction(20);
		builder.SetNr(1);	// continues transaction 1
		builder.StoreCompletedTransactions();

		Assert.Equal(8, index.Length);
		Assert.Equal(0L, BitConverter.ToInt64(index.ToArray(), 0));
		data.Position = 0;
		Transaction read = new Transaction();
		read.Load(data);
		Assert.Equal("MRd, CplD", read.Summary);
		Assert.Equal(new object[] { 3L, 7L }, read.Packets.ToArray());
		Assert.Equal(20L, read.StopTime);
	}

	[Fact]
	public void CancelledTransactionIsMarkedDeletedInTheIndex()
	{
		MemoryStream data = new MemoryStream(), index = new MemoryStream();
		TransactionBuilder builder = new TransactionBuilder(data, index);
		builder.StartTransaction(5);
		builder.SetNr(2);
		builder.ClearTransaction();
		builder.CancelTransaction();
		builder.SetNr(2);
		builder.StoreAllTransactions();
		// Cancelling writes no data; the index entry's first byte holds 0xFE.
		Assert.Equal(0xFE, index.ToArray()[0]);
		Assert.Equal(0, data.Length);
	}
}
