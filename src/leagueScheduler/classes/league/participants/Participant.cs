/*
 * Holds one league member's role flags, personal details, contact numbers and two addresses, and
 * moves that data between the object, a database row and an XML element stream. persist writes
 * every property as one new PARTICIPANTS row through a positional OLE DB insert. load fills the
 * object back from a reader row, using the same column names. import walks an XmlReader that is
 * already inside a participant element and stops at the next PARTICIPANT or PARTICIPANTS node. The
 * caller owns the connection and both readers: nothing here opens, advances to a new record or
 * closes them.
 */
using System;
using System.Data.OleDb;
using System.Xml;
using leagueScheduler.classes.utility;


namespace leagueScheduler.classes.league.participants
{
    /// <summary>
    /// Every field starts at a non-null default, so a participant built in code can be persisted
    /// straight away; the ?? "" guards in persist only matter when a setter was given null.
    /// </summary>
    public class Participant
    {
        private int ID_UID = 0;
        private string FIRST_NAME_UID = "";
        private string MIDDLE_NAME_UID = "";
        private string LAST_NAME_UID = "";
        private bool PLAYER_UID = false;
        private bool COACH_UID = false;
        private bool REFEREE_UID = false;
        /// <summary>
        /// Defaults to the moment of construction, so a participant imported without a BIRTHDAY
        /// element keeps its creation time as its birthday.
        /// </summary>
        private DateTime PLAYER_BIRTHDAY_UID = DateTime.Now;
        private string PLAYER_JERSEY_NUMBER_UID = "";
        private string POSITION_UID = "";
        private int HEIGHT_FT_UID = 0;
        private int HEIGHT_IN_UID = 0;
        private string WEIGHT_UID = "";
        private string BACKGROUND_UID = "";
        private string CUSTOM_1_UID = "";
        private string CUSTOM_2_UID = "";
        private string CUSTOM_3_UID = "";
        private string CUSTOM_4_UID = "";
        private string CUSTOM_5_UID = "";
        private string COACH_DESCRIPTION_UID = "";
        private bool REFEREE_ACTIVE_UID = false;
        private string EMAIL_UID = "";
        private string PHONE_1_UID = "";
        private string PHONE_2_UID = "";
        private string PHONE_3_UID = "";
        /// <summary>
        /// Read by PreferredPhone as 0 = home, 1 = work, 2 = mobile; any other stored value also
        /// resolves to the home number.
        /// </summary>
        private int PHONE_PREF_UID = 0;
        private string FAX_1_UID = "";
        private string ADDR_1_STREET_1_UID = "";
        private string ADDR_1_STREET_2_UID = "";
        private string ADDR_1_CITY_UID = "";
        private string ADDR_1_STATE_UID = "";
        private string ADDR_1_COUNTRY_UID = "";
        private string ADDR_1_POSTAL_CODE_UID = "";
        private string ADDR_2_STREET_1_UID = "";
        private string ADDR_2_STREET_2_UID = "";
        private string ADDR_2_CITY_UID = "";
        private string ADDR_2_STATE_UID = "";
        private string ADDR_2_COUNTRY_UID = "";
        private string ADDR_2_POSTAL_CODE_UID = "";

        /// <summary>
        /// The properties are plain pass-throughs with no validation, so out-of-range heights,
        /// preferences or null strings are stored exactly as given.
        /// </summary>
        public int ID  { get { return ID_UID; } set { ID_UID = value; } }
        public string FirstName  { get { return FIRST_NAME_UID; } set { FIRST_NAME_UID = value; } }
        public string MiddleName  { get { return MIDDLE_NAME_UID; } set { MIDDLE_NAME_UID = value; } }
        public string LastName  { get { return LAST_NAME_UID; } set { LAST_NAME_UID = value; } }
        public bool Player  { get { return PLAYER_UID; } set { PLAYER_UID = value; } }
        public bool Coach  { get { return COACH_UID; } set { COACH_UID = value; } }
        public bool Referee { get { return REFEREE_UID; } set { REFEREE_UID = value; } }
        public DateTime Birthday  { get { return PLAYER_BIRTHDAY_UID; } set { PLAYER_BIRTHDAY_UID = value; } }
        public string JerseyNumber  { get { return PLAYER_JERSEY_NUMBER_UID; } set { PLAYER_JERSEY_NUMBER_UID = value; } }
        public string Position  { get { return POSITION_UID; } set { POSITION_UID = value; } }
        public int HeightFt  { get { return HEIGHT_FT_UID; } set { HEIGHT_FT_UID = value; } }
        public int HeightIn  { get { return HEIGHT_IN_UID; } set { HEIGHT_IN_UID = value; } }
        public string Weight  { get { return WEIGHT_UID; } set { WEIGHT_UID = value; } }
        public string Background  { get { return BACKGROUND_UID; } set { BACKGROUND_UID = value; } }
        public string Custom1  { get { return CUSTOM_1_UID; } set { CUSTOM_1_UID = value; } }
        public string Custom2  { get { return CUSTOM_2_UID; } set { CUSTOM_2_UID = value; } }
        public string Custom3  { get { return CUSTOM_3_UID; } set { CUSTOM_3_UID = value; } }
        public string Custom4  { get { return CUSTOM_4_UID; } set { CUSTOM_4_UID = value; } }
        public string Custom5  { get { return CUSTOM_5_UID; } set { CUSTOM_5_UID = value; } }
        public string CoachDescription  { get { return COACH_DESCRIPTION_UID; } set { COACH_DESCRIPTION_UID = value; } }
        public bool RefereeActive  { get { return REFEREE_ACTIVE_UID; } set { REFEREE_ACTIVE_UID = value; } }
        public string Email  { get { return EMAIL_UID; } set { EMAIL_UID = value; } }
        public string HomePhone  { get { return PHONE_1_UID; } set { PHONE_1_UID = value; } }
        public string WorkPhone  { get { return PHONE_2_UID; } set { PHONE_2_UID = value; } }
        public string MobilePhone  { get { return PHONE_3_UID; } set { PHONE_3_UID = value; } }
        public int PhonePref  { get { return PHONE_PREF_UID; } set { PHONE_PREF_UID = value; } }
        public string FaxPhone  { get { return FAX_1_UID; } set { FAX_1_UID = value; } }
        public string Address1Street1  { get { return ADDR_1_STREET_1_UID; } set { ADDR_1_STREET_1_UID = value; } }
        public string Address1Street2  { get { return ADDR_1_STREET_2_UID; } set { ADDR_1_STREET_2_UID = value; } }
        public string Address1City  { get { return ADDR_1_CITY_UID; } set { ADDR_1_CITY_UID = value; } }
        public string Address1State  { get { return ADDR_1_STATE_UID; } set { ADDR_1_STATE_UID = value; } }
        public string Address1Country  { get { return ADDR_1_COUNTRY_UID; } set { ADDR_1_COUNTRY_UID = value; } }
        public string Address1PostalCode  { get { return ADDR_1_POSTAL_CODE_UID; } set { ADDR_1_POSTAL_CODE_UID = value; } }
        public string Address2Street1  { get { return ADDR_2_STREET_1_UID; } set { ADDR_2_STREET_1_UID = value; } }
        public string Address2Street2  { get { return ADDR_2_STREET_2_UID; } set { ADDR_2_STREET_2_UID = value; } }
        public string Address2City  { get { return ADDR_2_CITY_UID; } set { ADDR_2_CITY_UID = value; } }
        public string Address2State  { get { return ADDR_2_STATE_UID; } set { ADDR_2_STATE_UID = value; } }
        public string Address2Country  { get { return ADDR_2_COUNTRY_UID; } set { ADDR_2_COUNTRY_UID = value; } }
        public string Address2PostalCode  { get { return ADDR_2_POSTAL_CODE_UID; } set { ADDR_2_POSTAL_CODE_UID = value; } }

        /// <summary>
        /// Maps PhonePref to a number. For example, PhonePref 2 returns MobilePhone, and both 5 and
        /// -1 fall through to HomePhone, the same result as 0.
        /// </summary>
        public string PreferredPhone()
        {
            if (PhonePref == 0)
                return HomePhone;
            else if (PhonePref == 1)
                return WorkPhone;
            else if (PhonePref == 2)
                return MobilePhone;
            else
                return HomePhone;
        }

        /// <summary>
        /// Always issues an INSERT and never an UPDATE, so each call adds a row for the current ID.
        /// The connection must already be open, because ExecuteNonQuery throws
        /// InvalidOperationException on a closed connection.
        /// </summary>
        public void persist(OleDbConnection pOleConnection)
        {
            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = pOleConnection;
            // Position is written to the column pPosition; load reads the same name, so a rename
            // must change both methods.
            cmd.CommandText = "INSERT INTO PARTICIPANTS (ID,FirstName,MiddleName,LastName,";
            cmd.CommandText += "Player,Coach,Referee,Birthday,JerseyNumber,pPosition,HeightFt,HeightIn,";
            cmd.CommandText += "Weight,Background,Custom1,Custom2,Custom3,Custom4,Custom5,CoachDescription,RefereeActive,";
            cmd.CommandText += "Email,HomePhone,WorkPhone,MobilePhone,PhonePref,FaxPhone,";
            cmd.CommandText += "Address1Street1,Address1Street2,Address1City,Address1State,Address1Country,Address1PostalCode,";
            cmd.CommandText += "Address2Street1,Address2Street2,Address2City,Address2State,Address2Country,Address2PostalCode)";
            // OLE DB binds "?" placeholders by position, not by name. The 39 placeholders here,
            // the 39 columns above and the 39 Parameters calls below must stay in exactly the same
            // order. Inserting a column in one list only would shift every later value into the
            // wrong column.
            cmd.CommandText += " VALUES (?,?,?,?,";
            cmd.CommandText += "?,?,?,?,?,?,?,?,";
            cmd.CommandText += "?,?,?,?,?,?,?,?,?,";
            cmd.CommandText += "?,?,?,?,?,?,";
            cmd.CommandText += "?,?,?,?,?,?,";
            cmd.CommandText += "?,?,?,?,?,?)";
            cmd.Parameters.AddWithValue("?", ID);
            // Null strings are replaced with "" so every string placeholder carries a value, which
            // also keeps the empty-string defaults that load expects to cast back to string.
            cmd.Parameters.AddWithValue("?", FirstName ?? "");
            cmd.Parameters.AddWithValue("?", MiddleName ?? "");
            cmd.Parameters.AddWithValue("?", LastName ?? "");
            cmd.Parameters.AddWithValue("?", Player);
            cmd.Parameters.AddWithValue("?", Coach);
            cmd.Parameters.AddWithValue("?", Referee);
            // For a DateTime, AddWithValue would infer OleDbType.DBTimeStamp, so the parameter is
            // declared explicitly as OleDbType.Date.
            cmd.Parameters.Add("?", OleDbType.Date).Value = Birthday;
            cmd.Parameters.AddWithValue("?", JerseyNumber ?? "");
            cmd.Parameters.AddWithValue("?", Position ?? "");
            cmd.Parameters.AddWithValue("?", HeightFt);
            cmd.Parameters.AddWithValue("?", HeightIn);
            cmd.Parameters.AddWithValue("?", Weight ?? "");
            cmd.Parameters.AddWithValue("?", Background ?? "");
            cmd.Parameters.AddWithValue("?", Custom1 ?? "");
            cmd.Parameters.AddWithValue("?", Custom2 ?? "");
            cmd.Parameters.AddWithValue("?", Custom3 ?? "");
            cmd.Parameters.AddWithValue("?", Custom4 ?? "");
            cmd.Parameters.AddWithValue("?", Custom5 ?? "");
            cmd.Parameters.AddWithValue("?", CoachDescription ?? "");
            cmd.Parameters.AddWithValue("?", RefereeActive);
            cmd.Parameters.AddWithValue("?", Email ?? "");
            cmd.Parameters.AddWithValue("?", HomePhone ?? "");
            cmd.Parameters.AddWithValue("?", WorkPhone ?? "");
            cmd.Parameters.AddWithValue("?", MobilePhone ?? "");
            cmd.Parameters.AddWithValue("?", PhonePref);
            cmd.Parameters.AddWithValue("?", FaxPhone ?? "");
            cmd.Parameters.AddWithValue("?", Address1Street1 ?? "");
            cmd.Parameters.AddWithValue("?", Address1Street2 ?? "");
            cmd.Parameters.AddWithValue("?", Address1City ?? "");
            cmd.Parameters.AddWithValue("?", Address1State ?? "");
            cmd.Parameters.AddWithValue("?", Address1Country ?? "");
            cmd.Parameters.AddWithValue("?", Address1PostalCode ?? "");
            cmd.Parameters.AddWithValue("?", Address2Street1 ?? "");
            cmd.Parameters.AddWithValue("?", Address2Street2 ?? "");
            cmd.Parameters.AddWithValue("?", Address2City ?? "");
            cmd.Parameters.AddWithValue("?", Address2State ?? "");
            cmd.Parameters.AddWithValue("?", Address2Country ?? "");
            cmd.Parameters.AddWithValue("?", Address2PostalCode ?? "");
            // The command is disposed whether or not the execute succeeds; the connection stays open
            // for the caller's next insert.
            try
            {
                cmd.ExecuteNonQuery();
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>
        /// Expects the reader to sit on the first child node inside a participant element. It loops
        /// until the current node is named PARTICIPANT, which is usually that element's end tag, or
        /// PARTICIPANTS, and leaves the reader there for the caller. Every branch advances the
        /// reader, either through ReadElementContent calls, which consume the whole element, or
        /// through a single Read. For example,
        /// &lt;ID&gt;7&lt;/ID&gt;&lt;FIRST_NAME&gt;Ann&lt;/FIRST_NAME&gt;&lt;/PARTICIPANT&gt; sets
        /// ID 7 and FirstName "Ann" and stops on the end tag. If the reader starts on the
        /// PARTICIPANT start tag itself, nothing is read.
        /// </summary>
        public void import(XmlReader wReader)
        {
            // Text, whitespace and end-tag nodes either have an empty Name or match no case, so
            // they reach default and are stepped over one node at a time.
            while (wReader.Name != "PARTICIPANT" && wReader.Name != "PARTICIPANTS")
            {
                switch (wReader.Name)
                {
                    case "ID":
                        // ReadElementContentAsInt throws when the content is not an integer, which
                        // ends the import part-way with earlier fields already set.
                        this.ID = wReader.ReadElementContentAsInt();
                        break;
                    
                    case "FIRST_NAME":
                        this.FirstName = wReader.ReadElementContentAsString();
                        break;
                    
                    case "MIDDLE_NAME":
                        this.MiddleName = wReader.ReadElementContentAsString();
                        break;
                    
                    case "LAST_NAME":
                        this.LastName = wReader.ReadElementContentAsString();
                        break;

                    case "IS_PLAYER":
                        // The content is parsed as an XML Schema boolean, so "true", "false", "1"
                        // and "0" are accepted, and anything else throws.
                        this.Player = wReader.ReadElementContentAsBoolean();
                        break;

                    case "IS_COACH":
                        this.Coach = wReader.ReadElementContentAsBoolean();
                        break;

                    case "IS_REFEREE":
                        this.Referee = wReader.ReadElementContentAsBoolean();
                        break;

                    // PLAYER_INFO is only a wrapper: stepping inside lets the same outer switch
                    // handle BIRTHDAY, JERSEY_NUMBER and the other player fields, and its end tag
                    // is later skipped by default.
                    case "PLAYER_INFO":
                        wReader.Read();
                        break;
                    
                    case "BIRTHDAY":
                        // The element holds a tick count (100-nanosecond intervals since 1 January
                        // 0001), not a formatted date. For example, 0 gives DateTime.MinValue, and
                        // a value outside the DateTime range throws ArgumentOutOfRangeException.
                        // The resulting Kind is Unspecified.
                        this.Birthday = new DateTime(wReader.ReadElementContentAsLong());
                        break;

                    case "JERSEY_NUMBER":
                        this.JerseyNumber = wReader.ReadElementContentAsString();
                        break;

                    case "POSITION":
                        this.Position = wReader.ReadElementContentAsString();
                        break;
                    
                    case "HEIGHT_FT":
                        this.HeightFt = wReader.ReadElementContentAsInt();
                        break;

                    case "HEIGHT_IN":
                        this.HeightIn = wReader.ReadElementContentAsInt();
                        break;

                    case "WEIGHT":
                        this.Weight = wReader.ReadElementContentAsString();
                        break;

                    case "BACKGROUND":
                        this.Background = wReader.ReadElementContentAsString();
                        break;
                    
                    case "CUSTOM_1":
                        this.Custom1 = wReader.ReadElementContentAsString();
                        break;
                    
                    case "CUSTOM_2":
                        this.Custom2 = wReader.ReadElementContentAsString();
                        break;
                    
                    case "CUSTOM_3":
                        this.Custom3 = wReader.ReadElementContentAsString();
                        break;
                    
                    case "CUSTOM_4":
                        this.Custom4 = wReader.ReadElementContentAsString();
                        break;
                    
                    case "CUSTOM_5":
                        this.Custom5 = wReader.ReadElementContentAsString();
                        break;

                    // DESCRIPTION is captured only when it is the very next node after the
                    // COACH_INFO start tag, as when the reader ignores whitespace. Otherwise
                    // CoachDescription keeps its prior value and the outer loop steps over the
                    // element.
                    case "COACH_INFO":
                        wReader.Read();

                        if (wReader.Name == "DESCRIPTION")
                        {
                            this.CoachDescription = wReader.ReadElementContentAsString();
                            // After ReadElementContentAsString the reader rests on the COACH_INFO
                            // end tag, and this Read steps past it.
                            wReader.Read();
                        }
                        break;

                    // Follows the same single-child pattern as COACH_INFO: ACTIVE must come
                    // directly after the start tag, and the trailing Read skips the REFEREE_INFO
                    // end tag.
                    case "REFEREE_INFO":
                        wReader.Read();

                        if (wReader.Name == "ACTIVE")
                        {
                            this.RefereeActive = wReader.ReadElementContentAsBoolean();
                            wReader.Read();
                        }
                        break;
                    
                    case "EMAIL":
                        this.Email = wReader.ReadElementContentAsString();
                        break;
                    
                    case "HOME_PHONE":
                        this.HomePhone = wReader.ReadElementContentAsString();
                        break;
                    
                    case "WORK_PHONE":
                        this.WorkPhone = wReader.ReadElementContentAsString();
                        break;
                    
                    case "MOBILE_PHONE":
                        this.MobilePhone = wReader.ReadElementContentAsString();
                        break;

                    case "FAX":
                        this.FaxPhone = wReader.ReadElementContentAsString();
                        break;

                    case "PHONE_PREF":
                        // Any integer is accepted here; PreferredPhone treats values other than 0,
                        // 1 and 2 as the home number.
                        this.PhonePref = wReader.ReadElementContentAsInt();
                        break;

                    // Steps inside the wrapper and then reads children until a node named
                    // ADDRESS_1 appears again, which is the wrapper's end tag. The Read after the
                    // inner loop moves past that end tag, so the outer loop continues with the
                    // next sibling.
                    case "ADDRESS_1":
                        wReader.Read();

                        while (wReader.Name != "ADDRESS_1")
                        {
                            // The child names are the same as under ADDRESS_2. Only the enclosing
                            // wrapper decides whether a CITY goes to Address1City or Address2City,
                            // which is why each address has its own inner loop.
                            switch (wReader.Name)
                            {
                                case "STREET_1":
                                    this.Address1Street1 = wReader.ReadElementContentAsString();
                                    break;
                                
                                case "STREET_2":
                                    this.Address1Street2 = wReader.ReadElementContentAsString();
                                    break;
                                
                                case "CITY":
                                    this.Address1City = wReader.ReadElementContentAsString();
                                    break;
                                
                                case "STATE":
                                    this.Address1State = wReader.ReadElementContentAsString();
                                    break;
                                
                                case "COUNTRY":
                                    this.Address1Country = wReader.ReadElementContentAsString();
                                    break;
                                
                                case "POST_CODE":
                                    this.Address1PostalCode = wReader.ReadElementContentAsString();
                                    break;

                                // Whitespace and unrecognised children are stepped over one node
                                // at a time. An unknown element is entered, and its text and end
                                // tag are skipped on later passes.
                                default:
                                    wReader.Read();
                                    break;
                            }
                        }
                        wReader.Read();
                        break;

                    // This mirrors the ADDRESS_1 handling exactly, but writes to the Address2
                    // properties and stops on the ADDRESS_2 end tag.
                    case "ADDRESS_2":
                        wReader.Read();

                        while (wReader.Name != "ADDRESS_2")
                        {
                            switch (wReader.Name)
                            {
                                case "STREET_1":
                                    this.Address2Street1 = wReader.ReadElementContentAsString();
                                    break;

                                case "STREET_2":
                                    this.Address2Street2 = wReader.ReadElementContentAsString();
                                    break;

                                case "CITY":
                                    this.Address2City = wReader.ReadElementContentAsString();
                                    break;

                                case "STATE":
                                    this.Address2State = wReader.ReadElementContentAsString();
                                    break;

                                case "COUNTRY":
                                    this.Address2Country = wReader.ReadElementContentAsString();
                                    break;

                                case "POST_CODE":
                                    this.Address2PostalCode = wReader.ReadElementContentAsString();
                                    break;

                                default:
                                    wReader.Read();
                                    break;
                            }
                        }
                        wReader.Read();
                        break;

                    // Covers whitespace, the end tags of the PLAYER_INFO, COACH_INFO and
                    // REFEREE_INFO wrappers, and any unknown element, so the loop makes progress
                    // on any node it does not handle.
                    default:
                        wReader.Read();
                        break;
                }
            }
        }

        /// <summary>
        /// Copies one row that the caller's reader is already positioned on; the caller must have
        /// called Read and got true. Each column is cast directly, so a DBNull in any column throws
        /// InvalidCastException. Number columns must come back as Int32, yes/no columns as Boolean,
        /// and Birthday as DateTime. Persist stores "" rather than null for every string, so rows
        /// it wrote satisfy the string casts.
        /// </summary>
        public void load(OleDbDataReader wReader)
        {
            this.ID = (int)wReader["ID"];
       
            this.FirstName = (string)wReader["FirstName"];

            this.MiddleName = (string)wReader["MiddleName"];
            
            this.LastName = (string)wReader["LastName"];

            this.Player = (bool)wReader["Player"];

            this.Coach = (bool)wReader["Coach"];

            this.Referee = (bool)wReader["Referee"];

            this.Birthday = (DateTime)wReader["Birthday"];

            this.JerseyNumber = (string)wReader["JerseyNumber"];

            // The column is pPosition, not Position, matching the name persist inserts into.
            this.Position = (string)wReader["pPosition"];

            this.HeightFt = (int)wReader["HeightFt"];

            this.HeightIn = (int)wReader["HeightIn"];

            this.Weight = (string)wReader["Weight"];

            this.Background = (string)wReader["Background"];

            this.Custom1 = (string)wReader["Custom1"];

            this.Custom2 = (string)wReader["Custom2"];

            this.Custom3 = (string)wReader["Custom3"];

            this.Custom4 = (string)wReader["Custom4"];

            this.Custom5 = (string)wReader["Custom5"];

            this.CoachDescription = (string)wReader["CoachDescription"];

            this.RefereeActive = (bool)wReader["RefereeActive"];

            this.Email = (string)wReader["Email"];

            this.HomePhone = (string)wReader["HomePhone"];

            this.WorkPhone = (string)wReader["WorkPhone"];

            this.MobilePhone = (string)wReader["MobilePhone"];

            // The stored integer is kept as is, including values outside 0 to 2, which
            // PreferredPhone maps to the home number.
            this.PhonePref = (int)wReader["PhonePref"];

            this.FaxPhone = (string)wReader["FaxPhone"];

            this.Address1Street1 = (string)wReader["Address1Street1"];

            this.Address1Street2 = (string)wReader["Address1Street2"];

            this.Address1City = (string)wReader["Address1City"];

            this.Address1State = (string)wReader["Address1State"];

            this.Address1Country = (string)wReader["Address1Country"];

            this.Address1PostalCode = (string)wReader["Address1PostalCode"];

            this.Address2Street1 = (string)wReader["Address2Street1"];

            this.Address2Street2 = (string)wReader["Address2Street2"];

            this.Address2City = (string)wReader["Address2City"];

            this.Address2State = (string)wReader["Address2State"];

            this.Address2Country = (string)wReader["Address2Country"];

            this.Address2PostalCode = (string)wReader["Address2PostalCode"];

        }
    }
}
