/*
 * Inserts one appointment row into the Schedule table. Each instance holds one SQL connection,
 * which is opened for the insert and closed again before the method returns.
 */
using System;
using System.Data.SqlClient;

namespace Telvenex.Mind.DataAccess
{
    public class CoSchedule
    {
        /// <summary>
        /// Shared by every NewAppointment call on this instance. It stays closed between calls, so
        /// each call must open it itself.
        /// </summary>
        SqlConnection sqlConnection1 = new SqlConnection();
        public CoSchedule()
        {
            sqlConnection1.ConnectionString = "Data Source=localhost\\SQLExpress;Initial Catalog=IntelliAgent;Integrated Security=True";
        }

        public bool NewAppointment(string customer, DateTime starttime, TimeSpan duration)
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.Connection = sqlConnection1;
            myCommand.CommandText = "INSERT INTO Schedule (Customer, StartTime, EndTime) VALUES (@Customer, @StartTime, @EndTime)";
            // A null customer is sent as DBNull so the column receives NULL.
            myCommand.Parameters.AddWithValue("@Customer", (object)customer ?? DBNull.Value);
            myCommand.Parameters.AddWithValue("@StartTime", starttime);
            // The end time is derived, so a start of 09:00 with a 30-minute duration stores 09:30.
            myCommand.Parameters.AddWithValue("@EndTime", starttime + duration);

            int aantal;
            try
            {
                sqlConnection1.Open();
                aantal = myCommand.ExecuteNonQuery();
                sqlConnection1.Close();
                // If no rows were affected, the method returns false.
                if (aantal < 1)
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                throw ex;             
            }
            finally
            {
                // Covers the case where the insert throws, so the connection is left closed for
                // the next call.
                if (myCommand.Connection.State == System.Data.ConnectionState.Open)
                {
                    myCommand.Connection.Close();
                }

            }           
        }
    }
}
