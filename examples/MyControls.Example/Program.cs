// Example: a product table kept through MySqlDataManager. Argument: the service host, e.g.
// http://127.0.0.1:5080
using System;
using System.Data;
using MyControls;

namespace MyControls.Example
{
	/// <summary>
	/// databind puts keyprefix before each column name, so with an empty prefix the columns Id, Ad,
	/// Fiyat and sira fill the properties of the same name. DataTests' LoadList with "p_" shows
	/// aliased columns binding the same way.
	/// </summary>
	public class Urun : BaseDataClass
	{
		public int Id { get; set; }
		public string Ad { get; set; }
		public double Fiyat { get; set; }
		public int sira { get; set; }

		public override void databind(object objdata, string keyprefix)
		{
			SetPropertyValue(objdata, keyprefix, "Id", this);
			SetPropertyValue(objdata, keyprefix, "Ad", this);
			SetPropertyValue(objdata, keyprefix, "Fiyat", this);
			SetPropertyValue(objdata, keyprefix, "sira", this);
		}

		public override string ToString()
		{
			return string.Format("{0} {1} {2} (sira {3})", Id, Ad, Fiyat, sira);
		}
	}

	public class Program
	{
		public static void Main(string[] args)
		{
			MyHelperData helper = new MyHelperData();
			// The host must be the first argument. With no argument, args[0] throws
			// IndexOutOfRangeException before any request is sent.
			helper.mdmx.ServiceHost = args[0];
			MySqlDataManager mdmx = helper.mdmx;

			mdmx.CommandText = "DROP TABLE IF EXISTS urun";
			mdmx.ExecuteNonQuery();
			// {0} is used twice, so Id and sira get the same Int32 type. The tests show
			// Convert(MSSQL, String, 300) giving varchar(300).
			mdmx.CommandText = string.Format("CREATE TABLE urun (Id {0} PRIMARY KEY, Ad {1}, Fiyat {2}, sira {0})",
				SqlDataType.Convert(ProviderTypeData.MSSQL, DbType.Int32),
				SqlDataType.Convert(ProviderTypeData.MSSQL, DbType.String, 50),
				SqlDataType.Convert(ProviderTypeData.MSSQL, DbType.Double));
			mdmx.ExecuteNonQuery();

			string[] names = { "Kalem", "Defter", "Silgi" };
			for (int i = 0; i < names.Length; i++)
			{
				// dataparams is shared by every command on mdmx, so each row starts from an empty
				// set. Rows Id 1 to 3 get Fiyat 10.5, 21 and 31.5.
				mdmx.dataparams.Clear();
				mdmx.dataparams.Add("Id", DbType.Int32, i + 1, true);
				mdmx.dataparams.Add("Ad", DbType.String, names[i]);
				mdmx.dataparams.Add("Fiyat", DbType.Double, 10.5 * (i + 1));
				mdmx.dataparams.Add("sira", DbType.Int32, i + 1);
				mdmx.ExecuteNonQuery("urun", DbCommandBehavior.Insert);
			}

			mdmx.dataparams.Clear();
			mdmx.CommandText = "SELECT COUNT(*) FROM urun";
			Console.WriteLine("Count: {0}", mdmx.ExecuteScalar());

			// As in DataTests, row 3 gets sira 0, ahead of sira 1. The minimum and maximum then
			// print 10.5 and 31.5.
			mdmx.UpdateOrder("urun", "Id", "3");
			Console.WriteLine("Min price: {0}", mdmx.GetMinValue("urun", "Fiyat"));
			Console.WriteLine("Max price: {0}", mdmx.GetMaxValue("urun", "Fiyat"));

			mdmx.dataparams.Clear();
			mdmx.dataparams.Add("Id", DbType.Int32, 2);
			mdmx.CommandText = "SELECT * FROM urun WHERE Id=@Id";
			Console.WriteLine("Row 2: {0}", mdmx.GetData<Urun>());

			// With Kalem gone, the list ordered by sira holds Silgi (sira 0) and then Defter (sira
			// 2).
			mdmx.Delete("urun", "Id", 1);
			mdmx.dataparams.Clear();
			mdmx.CommandText = "SELECT * FROM urun ORDER BY sira";
			MyList<Urun> list = new MyList<Urun>();
			mdmx.LoadList<Urun>(list);
			Console.WriteLine("After deleting row 1, by sira:");
			foreach (Urun u in list)
				Console.WriteLine("  {0}", u);
		}
	}
}
