/*
 * Runs a command on one shared MySQL connection and returns its results as a DataSet. Callers call
 * Open, then CreateParameters, then AddParameters for each slot, then ExecuteDataSet.
 * ExecuteDataSet closes the connection, so Open must be called again before the next command. The
 * parameter array lasts until CreateParameters replaces it.
 */
using System;
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace DataAccessLayer
{
    public class AccessDB
    {
        public DBManager dbManager = new DBManager();
    }

    // Runs the page's stored procedures on the database named by the connection string "LabDB" in Web.config.
    public class DBManager
    {
        private MySqlConnection connection;
        private MySqlParameter[] parameters = new MySqlParameter[0];

        public void Open()
        {
            // The connection is built only once and then reused after each close.
            if (connection == null)
                connection = new MySqlConnection(ConfigurationManager.ConnectionStrings["LabDB"].ConnectionString);
            if (connection.State != ConnectionState.Open)
                connection.Open();
        }

        public void CreateParameters(int count)
        {
            parameters = new MySqlParameter[count];
        }

        // direction is "Input" or "Output"; a slot left unset is not passed.
        public void AddParameters(int index, string name, object value, string direction, int size)
        {
            parameters[index] = new MySqlParameter(name, value);
            // The direction text must name a ParameterDirection member exactly, or Enum.Parse
            // throws.
            parameters[index].Direction = (ParameterDirection)Enum.Parse(typeof(ParameterDirection), direction);
            parameters[index].Size = size;
        }

        public DataSet ExecuteDataSet(CommandType commandType, string commandText)
        {
            DataSet dataSet = new DataSet();
            try
            {
                using (MySqlCommand command = new MySqlCommand(commandText, connection))
                {
                    command.CommandType = commandType;
                    // With CreateParameters(3) and only two slots filled, two parameters are
                    // passed.
                    foreach (MySqlParameter parameter in parameters)
                        if (parameter != null)
                            command.Parameters.Add(parameter);
                    new MySqlDataAdapter(command).Fill(dataSet);
                }
            }
            finally
            {
                // The connection closes even when the command fails.
                connection.Close();
            }
            return dataSet;
        }
    }
}
