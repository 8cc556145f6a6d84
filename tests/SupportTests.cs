using System;
using System.Data;
using Cylerio.Support;
using Xunit;

namespace ObleNix.Tests
{
	public class SupportTests
	{
		[Fact]
		public void StringCollection_HandsOutIdsAfterTheLastExplicitOneAndReportsItemChanges()
		{
			StringCollection sc = new StringCollection();
			int changes = 0;
			sc.Changed += delegate { changes++; };
			StringItem a = new StringItem();
			sc.Add(a);
			StringItem b = new StringItem();
			b.ID = 7;
			sc.Add(b);
			StringItem c = new StringItem();
			sc.Add(c);

			Assert.Equal(0, a.ID);
			Assert.Equal(8, c.ID);
			Assert.Same(b, sc.Get(7));
			Assert.Null(sc.Get(3));
			int before = changes;
			c.Text = new string[] { "x" };
			Assert.Equal(before + 1, changes);
		}

		[Fact]
		public void Trace_RecordsCallsWithJoinedParametersAndExceptions()
		{
			Trace.Init();
			Trace.AddCall("Open", "a.msi", "1");
			DataTable events = Trace.TraceLog.Tables[0];
			Assert.Equal("a.msi,1", events.Rows[events.Rows.Count - 1]["Comment"]);

			Trace.AddException(new InvalidOperationException("boom"));
			Assert.Equal("boom", events.Rows[events.Rows.Count - 1]["Message"]);
		}
	}
}
