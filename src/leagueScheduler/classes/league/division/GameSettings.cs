/*
 * Holds a division's game settings (games per team and the double-header and home/away switches)
 * and saves or loads them as one GAME_SETTINGS row keyed by division ID, each time chaining to the
 * attached DoubleHeaderSettings. Setters raise the dirty flag only on a real change, and the
 * nested settings take part in the dirty state.
 */
using System.Data.OleDb;

namespace leagueScheduler.classes.league.division
{
    public class GameSettings
    {
        private Division ivParent;
        private bool ivDirty=true;
        private int ivGamesPerTeam = 0;
        private bool ivDoubleHeaders;
        private bool ivInvertHomeAway;
        private DoubleHeaderSettings ivDoubleHeaderSettings;

        public GameSettings(Division pParent)
        {
            ivParent = pParent;
            ivDoubleHeaderSettings = new DoubleHeaderSettings(pParent);
        }

        #region getters/setters
        /// <summary>
        /// Reports dirty when either this object or the attached double-header settings is dirty.
        /// </summary>
        public bool isDirty()
        {
            if ( ivDoubleHeaderSettings != null && ivDoubleHeaderSettings.isDirty() )
                return true;
            return ivDirty;
        }
        /// <summary>
        /// Setting false also clears the double-header settings, which must therefore be attached;
        /// setting true marks only this object.
        /// </summary>
        public void setDirty( bool pDirty )
        {
            ivDirty = pDirty;
            if ( !ivDirty )
                ivDoubleHeaderSettings.setDirty( false );
        }
        public void setGamesPerTeam( int pNum )
        {
            if ( ivGamesPerTeam != pNum )
                setDirty( true );
            ivGamesPerTeam = pNum;
        }
        public int getGamesPerTeam()
        {
            return ivGamesPerTeam;
        }
        public void setDoubleHeaderSettings( DoubleHeaderSettings pSettings )
        {
            ivDoubleHeaderSettings = pSettings;
        }
        public DoubleHeaderSettings getDoubleHeaderSettings()
        {
            return ivDoubleHeaderSettings;
        }
        public void setInvertHomeAway( bool pInvert )
        {
            if ( ivInvertHomeAway != pInvert )
                setDirty( true );

            ivInvertHomeAway = pInvert;
        }
        public bool getInvertHomeAway()
        {
            return ivInvertHomeAway;
        }
        public void setDoDoubleHeaders( bool pUse )
        {
            if ( ivDoubleHeaders != pUse )
                setDirty( true );

            ivDoubleHeaders = pUse;
        }
        public bool getDoDoubleHeaders()
        {
            return ivDoubleHeaders;
        }
        #endregion

        /// <summary>
        /// Writes the row with booleans in their string form and the raw dirty flag, then persists
        /// the double-header settings, which must be attached.
        /// </summary>
        public void persist(OleDbConnection pOleConnection)
        {
            OleDbCommand lvOleCommand = new OleDbCommand();
            lvOleCommand.Connection = pOleConnection;
            lvOleCommand.CommandText = "INSERT INTO GAME_SETTINGS (DivisionID,GamesPerTeam,DoDoubleHeaders,";
            lvOleCommand.CommandText += "InvertHomeAway,Dirty)";
            lvOleCommand.CommandText += " VALUES (" + ivParent.getID() + "," + ivGamesPerTeam + "," + ivDoubleHeaders + ",";
            lvOleCommand.CommandText += ivInvertHomeAway + "," + ivDirty + ")";
            lvOleCommand.ExecuteNonQuery();
            lvOleCommand.Dispose();
            getDoubleHeaderSettings().persist( pOleConnection );
        }
        /// <summary>
        /// Only the first matching row is read, and with no row the current values stay. Fields are
        /// assigned directly, so no change raises the dirty flag and the loaded Dirty value is
        /// kept, before the double-header settings load.
        /// </summary>
        public void load(OleDbConnection pOleConnection)
        {
            OleDbCommand lvOleCommand = new OleDbCommand();
            lvOleCommand.Connection = pOleConnection;
            lvOleCommand.CommandText = "SELECT * FROM GAME_SETTINGS WHERE DivisionID = " + ivParent.getID();
            OleDbDataReader lvOleReader = lvOleCommand.ExecuteReader();
            if ( lvOleReader.Read() )
            {
                ivGamesPerTeam = (int) lvOleReader["GamesPerTeam"];
                ivDoubleHeaders = (bool) lvOleReader["DoDoubleHeaders"];
                ivInvertHomeAway = (bool) lvOleReader["InvertHomeAway"];
                ivDirty = (bool) lvOleReader["Dirty"];
            }
            lvOleReader.Close();
            lvOleCommand.Dispose();
            getDoubleHeaderSettings().load( pOleConnection );
        }
    }
}
