/*
 * Keeps per-account client settings in a string grid owned by a ConfigManager. Cell (0,1) holds
 * the current account id, row 1 holds column headers, and each later row whose first column equals
 * an account id holds that account's values. Every accessor rereads cell (0,1) and scans rows for
 * a matching first column, so changing currentAccountID changes which row later calls read and
 * write. Some columns hold small encoded lists: column 7 maps servers to roles, columns 12 and 13
 * map role ids to flags, and column 1 lists servers.
 */
using UnityEngine;

public class AccountConfig {
	/// <summary>
	/// Cached copy of cell (0,1); most methods overwrite it from the grid before scanning.
	/// </summary>
	string m_currentAccount;
    string m_serverIP; // 服务器ip
	private static AccountConfig instance;
	/// <summary>
	/// Lazily created on first access; GetInstance returns the same object.
	/// </summary>
	public static AccountConfig Instance{
		get{
			if(instance == null){
				instance = new AccountConfig();
			}
			return instance;
		}
	}
	
	public static AccountConfig GetInstance(){
		return Instance;
	}
	
	ConfigManager m_CM;
	
	/// <summary>
	/// Row lookups compare against this array's first column, while writes go through m_CM.SetCell.
	/// </summary>
	string[,] m_cells;
	/// <summary>
	/// Row where SetSelectServer adds a new account; it is assigned only when that method's scan
	/// reaches a row with an empty first column.
	/// </summary>
	int m_currentRow;
	public AccountConfig(){
		m_CM = new ConfigManager();
		m_cells = m_CM.Cells;
		m_currentAccount = m_CM.GetCell( 0, 1 );
		// Row 0 column 0 and all of row 1 are rewritten on every construction, so the header names
		// always match the column indices used below (2 Music, 3 Sound, 5 currentID, 7 selectRole,
		// 8 ChatSet, 9 VoiceSet, 10 LoadingIndex, 11 Version, 12 and 13 the per-role flags).
		m_CM.SetCell(0, 0, "currentAccount=");
		m_CM.SetCell(1, 0, "account");
		m_CM.SetCell(1, 1, "ServerID");
		m_CM.SetCell(1, 2, "Music");
		m_CM.SetCell(1, 3, "Sound");
		m_CM.SetCell(1, 4, "currentServer");
		m_CM.SetCell(1, 5, "currentID");
		m_CM.SetCell(1, 6, "currentPort");
		m_CM.SetCell(1, 7, "selectRole");
		m_CM.SetCell(1, 8, "ChatSet");
		m_CM.SetCell(1, 9, "VoiceSet");
		m_CM.SetCell(1, 10, "LoadingIndex");
		m_CM.SetCell(1, 11, "Version");
		m_CM.SetCell(1, 12, "ShotType");
		m_CM.SetCell(1, 13, "SetShotType");
		
		// With no stored account, the device identifier becomes the account id, so the
		// first-column lookups have a key from the start.
		if( string.IsNullOrEmpty(m_currentAccount) ){
            m_CM.SetCell(0, 1, GameConfig.deviceUniqueIdentifier);
            m_currentAccount = GameConfig.deviceUniqueIdentifier;
		}
	}

	/// <summary>
	/// 设置当前账户的id
	/// </summary>
	public  string  currentAccountID{
		// Only cell (0,1) changes; no account row is created until SetSelectServer runs.
		set{ 
			m_CM.SetCell( 0, 1, value);
		}
		get{
			return m_CM.GetCell( 0, 1);
		}
		
	}

	public void SetCurrentAccountID(string values)
	{
		 m_CM.SetCell( 0, 1, values);
	}
	
	/// <summary>
	/// 设置当前账户的状态
	/// </summary>	
	public void SetShutType( int shut )
	{
		// Column 12 has the form {roleId,flag|roleId,flag}; the entry for
		// DataEntry.roleModel.RoleId is replaced or added, and the other entries keep their order.
		// An empty cell gets a single entry, and the scan continues rather than returning.
		m_currentAccount = m_CM.GetCell( 0, 1 );
		for(int i = 0; i< m_CM.Rows ; i++){
			if( !string.Equals(m_currentAccount, m_cells[i, 0]) ) {
				continue;
			}	
			string rolesAccount = m_CM.GetCell( i, 12);
			if( string.IsNullOrEmpty(rolesAccount) ){
				m_CM.SetCell( i, 12, "{" + DataEntry.roleModel.RoleId + "," + shut + "}" );
				continue;
			}
			// Splitting "{5,1|7,0}" on the braces gives ["", "5,1|7,0", ""], so index 1 is the
			// list body; a cell without the closing brace yields two parts or fewer and is left
			// unchanged.
			string[] userAccontIDs = rolesAccount.Split(new char[]{'{', '}'});
			
			if(userAccontIDs.Length > 2){
				string[] roleIDs = userAccontIDs[1].Split( new char[]{'|'});
				int index = -1;
				if(roleIDs.Length > 0 ){
					for( int k = 0; k < roleIDs.Length; k++ ){
						string[] ids = roleIDs[k].Split( new char[]{','});
						// int.Parse throws on a role id that is not numeric.
						if( int.Parse( ids[0] ) == DataEntry.roleModel.RoleId){
							index = k;
							break;
						}
					}
					
					// Role not yet listed: it is appended at the end, e.g. "{5,1}" with role 7 and
					// flag 2 becomes "{5,1|7,2}".
					if(index == -1){
						m_CM.SetCell( i, 12, "{" + userAccontIDs[1] + "|" + DataEntry.roleModel.RoleId + "," + shut + "}");
						return;
					}
					
					// Rebuilds the list with only the matching entry changed, e.g. "{5,1|7,0}"
					// with role 7 and flag 2 becomes "{5,1|7,2}".
					string _temp = "";
					string[] roleIDArray = new string[roleIDs.Length];
					string _value = "";
					for( int j = 0; j < roleIDs.Length; j++){
						if(j == index){
							_temp = DataEntry.roleModel.RoleId + "," + shut;
						}else{
							_temp = roleIDs[j];
						}
						roleIDArray[j] = _temp;
					}
					
					for( int j = 0; j < roleIDs.Length; j++ ){
						if( j == 0){
							_value = roleIDArray[j];
						}else{
							_value = _value + "|" + roleIDArray[j];
						}
					}
					_value = "{" + _value + "}";
					m_CM.SetCell( i, 12, _value);
					return;
				}else{
					string[] strs = userAccontIDs[1].Split( new char[]{','});
					if( int.Parse(strs[0]) == DataEntry.roleModel.RoleId){ 
						m_CM.SetCell( i, 12, "{" + strs[0] + "," + shut + "}" );
						return;
					}else{
						m_CM.SetCell( i, 12, "{" + userAccontIDs[1] + "|" + DataEntry.roleModel.RoleId + "," + shut + "}");    
						return;
					}
				}
			}
		}
	}
	/// <summary>
	/// 设置聊天状态
	/// </summary>	
	public void SetShotType( int shut )
	{
		// Same encoding and update steps as SetShutType, but applied to column 13.
		m_currentAccount = m_CM.GetCell( 0, 1 );
		for(int i = 0; i< m_CM.Rows ; i++){
			if( !string.Equals(m_currentAccount, m_cells[i, 0]) ) {
				continue;
			}	
			string rolesAccount = m_CM.GetCell( i, 13);
			if( string.IsNullOrEmpty(rolesAccount) ){
				m_CM.SetCell( i, 13, "{" + DataEntry.roleModel.RoleId + "," + shut + "}" );
				continue;
			}
			string[] userAccontIDs = rolesAccount.Split(new char[]{'{', '}'});
			
			if(userAccontIDs.Length > 2){
				string[] roleIDs = userAccontIDs[1].Split( new char[]{'|'});
				int index = -1;
				if(roleIDs.Length > 0 ){
					for( int k = 0; k < roleIDs.Length; k++ ){
						string[] ids = roleIDs[k].Split( new char[]{','});
						if( int.Parse( ids[0] ) == DataEntry.roleModel.RoleId){
							index = k;
							break;
						}
					}
					
					if(index == -1){
						m_CM.SetCell( i, 13, "{" + userAccontIDs[1] + "|" + DataEntry.roleModel.RoleId + "," + shut + "}");
						return;
					}
					
					string _temp = "";
					string[] roleIDArray = new string[roleIDs.Length];
					string _value = "";
					for( int j = 0; j < roleIDs.Length; j++){
						if(j == index){
							_temp = DataEntry.roleModel.RoleId + "," + shut;
						}else{
							_temp = roleIDs[j];
						}
						roleIDArray[j] = _temp;
					}
					
					for( int j = 0; j < roleIDs.Length; j++ ){
						if( j == 0){
							_value = roleIDArray[j];
						}else{
							_value = _value + "|" + roleIDArray[j];
						}
					}
					_value = "{" + _value + "}";
					m_CM.SetCell( i, 13, _value);
					return;
				}else{
					string[] strs = userAccontIDs[1].Split( new char[]{','});
					if( int.Parse(strs[0]) == DataEntry.roleModel.RoleId){ 
						m_CM.SetCell( i, 13, "{" + strs[0] + "," + shut + "}" );
						return;
					}else{
						m_CM.SetCell( i, 13, "{" + userAccontIDs[1] + "|" + DataEntry.roleModel.RoleId + "," + shut + "}");    
						return;
					}
				}
			}
		}
	}
	/// <summary>
	/// 得到聊天状态
	/// </summary>
	public int GetShutType()
	{
		// Reads the current role's flag from column 12; returns 0 when the cell is empty or when
		// no row yields an entry for the role. If a row's list lacks the role, the scan moves on
		// to later rows.
		m_currentAccount = m_CM.GetCell( 0, 1 );
		for(int i = 0; i< m_CM.Rows ; i++){
			if( !string.Equals(m_currentAccount, m_cells[i, 0]) ) {
				continue;
			}	
			string rolesAccount = m_CM.GetCell( i, 12);
			if( string.IsNullOrEmpty(rolesAccount) ){
				return 0;
			}
			string[] userAccontIDs = rolesAccount.Split(new char[]{'{', '}'});
			
			if(userAccontIDs.Length > 2){
				string[] roleIDs = userAccontIDs[1].Split( new char[]{'|'});
				if(roleIDs.Length > 0 ){
					for( int k = 0; k < roleIDs.Length; k++ ){
						string[] ids = roleIDs[k].Split( new char[]{','});
						if( int.Parse( ids[0] ) == DataEntry.roleModel.RoleId){
							// The flag after the comma goes through int.Parse, so a missing or
							// non-numeric flag throws.
							return int.Parse( ids[1] );
						}
					}
				}else{
					string[] strs = userAccontIDs[1].Split( new char[]{','});
					if( int.Parse(strs[0]) == DataEntry.roleModel.RoleId){ 
						return  int.Parse(strs[1]);
					}else{
						return 0;
					}
				}
			}
		}
		return 0;
	}
	/// <summary>
	/// 得到聊天状态
	/// </summary>
	public int GetShotType()
	{
		// Same lookup as GetShutType on column 13, but the default is 1 instead of 0.
		m_currentAccount = m_CM.GetCell( 0, 1 );
		for(int i = 0; i< m_CM.Rows ; i++){
			if( !string.Equals(m_currentAccount, m_cells[i, 0]) ) {
				continue;
			}	
			string rolesAccount = m_CM.GetCell( i, 13);
			if( string.IsNullOrEmpty(rolesAccount) ){
				return 1;
			}
			string[] userAccontIDs = rolesAccount.Split(new char[]{'{', '}'});
			
			if(userAccontIDs.Length > 2){
				string[] roleIDs = userAccontIDs[1].Split( new char[]{'|'});
				if(roleIDs.Length > 0 ){
					for( int k = 0; k < roleIDs.Length; k++ ){
						string[] ids = roleIDs[k].Split( new char[]{','});
						if( int.Parse( ids[0] ) == DataEntry.roleModel.RoleId){
							return int.Parse( ids[1] );
						}
					}
				}else{
					string[] strs = userAccontIDs[1].Split( new char[]{','});
					if( int.Parse(strs[0]) == DataEntry.roleModel.RoleId){ 
						return  int.Parse(strs[1]);
					}else{
						return 1;
					}
				}
			}
		}
		return 1;
	}
	
	/// <summary>
	/// 获取最后登录账号以及服务器信息
	/// </summary>
	public string[] GetCurrentServer(){
		// Only elements 0 (the account id) and 2 (column 5, the selected server) are filled;
		// elements 1 and 3 stay empty. The scan does not stop, so the last matching row wins.
		string[] arr = new string[]{"","","",""};
		arr[0] = m_CM.GetCell( 0, 1 );
		for(int i = 0; i< m_CM.Rows ; i++){
			if( string.Equals(arr[0], m_cells[i, 0]) ) {
				arr[2] = m_CM.GetCell( i, 5);
			}
		}
		return arr;
	}
	
	/// <summary>
	/// 获取游戏设置信息
	/// </summary>
	public string[] GetGameSetting(){
		// Returns music, sound, chat and voice settings from columns 2, 3, 8 and 9, each
		// defaulting to "1" when absent or empty.
		string[] arr = new string[]{"1","1","1","1"};
		string currentAccount = m_CM.GetCell( 0, 1 );
		for(int i = 0; i< m_CM.Rows; i++){
			if( string.Equals(currentAccount, m_cells[i, 0]) ) {
				if( !string.IsNullOrEmpty( m_CM.GetCell( i, 2 ) ) ){
					arr[0] = m_CM.GetCell( i, 2 );
				}
				if( !string.IsNullOrEmpty( m_CM.GetCell( i, 3 ) ) ){
					arr[1] = m_CM.GetCell( i, 3 );
				}
				if( !string.IsNullOrEmpty( m_CM.GetCell( i, 8 ) ) ){
					arr[2] = m_CM.GetCell( i, 8 );
				}
				if( !string.IsNullOrEmpty( m_CM.GetCell( i, 9 ) ) ){
					arr[3] = m_CM.GetCell( i, 9 );
				}
			}
		}
		return arr;
	}
	
	/// <summary>
	/// 获取玩家最后登录角色
	/// </summary>
	public int GetLastSelectRole( int selectServerId ){	
		// Column 7 has the form {serverId|roleId,serverId|roleId}, with separators swapped
		// compared with columns 12 and 13. The last entry whose server matches wins, and 1 is
		// returned when nothing matches.
		string lastSelectRole = "1";
		string getSelectRole = "";
		string currentAccount = m_CM.GetCell( 0, 1 );
		for(int i = 0; i< m_CM.Rows; i++){
			if( string.Equals(currentAccount, m_cells[i, 0]) ) {
				getSelectRole = m_CM.GetCell( i, 7 );
					if(string.IsNullOrEmpty(getSelectRole)){
						lastSelectRole = "1";
					}else{
						
						string[] arrayMessages = getSelectRole.Split(new char[]{'{', '}'});
						
					if(arrayMessages.Length > 1){
						string[] messages = arrayMessages[1].Split(new char[]{','});
						for(int j = 0; j < messages.Length; j++){
							string[] strs = messages[j].Split( new char[]{'|'});
							
							// Both parts go through int.Parse, so an entry that lacks a '|' or a
							// number throws.
							if(  int.Parse(strs[0]) == selectServerId ){
								lastSelectRole = strs[1];
								}
						}
					}
				}
			}
		}
		return int.Parse(lastSelectRole) ;
	}
	
	/// <summary>
	/// 保存游戏设置信息
	/// </summary>
	public void SaveGameSetting( string[] gameSetInfo){
		// Writes to every matching row; gameSetInfo must hold at least four elements in the order
		// GetGameSetting returns.
		string currentAccount = m_CM.GetCell( 0, 1 );
		for(int i = 0; i< m_CM.Rows; i++){
			if( string.Equals(currentAccount, m_cells[i, 0]) ) {
				m_CM.SetCell( i, 2, gameSetInfo[0]);
				m_CM.SetCell( i, 3, gameSetInfo[1]);				
				m_CM.SetCell( i, 8, gameSetInfo[2]);
				m_CM.SetCell( i, 9, gameSetInfo[3]);	
			}
		}
	}

	/// <summary>
	/// 存储创建角色的服务器信息
	/// </summary>
	public void SetCreateRoleInfo( string currentServerID ){
		// Column 1 lists server ids as {a,b}; a new id is appended once, and an id already listed
		// leaves the cell unchanged. A non-empty cell must contain '{', otherwise element 1 of the
		// split does not exist.
		m_currentAccount = m_CM.GetCell(0, 1);
		for(int i = 0; i < m_CM.Rows ; i++){
			if(string.Equals(m_currentAccount, m_cells[i, 0])){
				string role_created = m_CM.GetCell( i, 1);
				string modifyContent = "";
				if(!string.IsNullOrEmpty(role_created)){
					string[] arr_created_servers = role_created.Split( new char[]{'{', '}'});
					// Membership uses exact string equality on the comma-separated ids.
					if (System.Array.IndexOf(arr_created_servers[1].Split(new char[]{','}), currentServerID) < 0){
						arr_created_servers[1] = arr_created_servers[1] + "," + currentServerID;
						modifyContent = "{" + arr_created_servers[1] + "}";
						m_CM.SetCell( i, 1, modifyContent);
						return;
					}
					
				}else{
					modifyContent = "{" + currentServerID + "}";
					m_CM.SetCell( i, 1, modifyContent);
					return;
				}
			}
		}
	}

	/// <summary>
	/// 存储选择的服务器
	/// </summary>
	public void SetSelectServer(string currentServerID){
		// The scan stops at the first row with an empty first column and records it in
		// m_currentRow; every matching row seen before that point gets column 5 updated.
		bool isSaved = false;
		m_currentAccount = m_CM.GetCell(0, 1);
		for(int i = 0; i < m_CM.Rows ; i++){
			if(string.IsNullOrEmpty(m_cells[i, 0])){
				m_currentRow = i;
				break;
			}
			if(string.Equals(m_currentAccount, m_cells[i, 0])){
				isSaved = true;
				m_CM.SetCell( i, 5, currentServerID);
			}
		}
		// No match found: the account is added at the recorded empty row with its selected server.
		if(!isSaved){
			m_CM.SetCell(m_currentRow, 0, m_currentAccount);
			m_CM.SetCell(m_currentRow, 5, currentServerID );
		}
	}
	
	/// <summary>
	/// 存储选择的角色
	/// </summary>
	public void SetSelectRole(int selectServerId, int selectRole  ){

		// Stores serverId|roleId in column 7 and keeps the most recent pair at the end of the
		// list. GetLastSelectRole lets the last match win, so it then returns this role. The scan
		// returns at the first empty first-column row.
		m_currentAccount = m_CM.GetCell(0, 1);
		for(int i = 0; i < m_CM.Rows ; i++){
			if(string.IsNullOrEmpty(m_cells[i, 0])){
				return;
			}
			if(string.Equals(m_currentAccount, m_cells[i, 0])){
				string inputValue = m_CM.GetCell( i, 7);
				string _value = selectServerId + "|" + selectRole;
				if( string.IsNullOrEmpty(inputValue) ){
					inputValue = "{" + _value + "}";
					m_CM.SetCell( i, 7, inputValue.ToString() );
					return;
				}else{
					string[] arrayValues = inputValue.Split(new char[]{'{', '}'});
					if(arrayValues.Length > 1){
						string[] values = arrayValues[1].Split(new char[]{','});
						for( int j = 0; j < values.Length; j++ ){
							// The pair is appended only after the last element has been compared
							// without a match, e.g. "{1|3}" plus "2|5" becomes "{1|3,2|5}".
							if(values[j] != _value){
								if(j == values.Length - 1){
									arrayValues[1] = arrayValues[1] + "," + _value;
									inputValue = "{" + arrayValues[1] + "}";
									m_CM.SetCell( i, 7, inputValue);
									return;
								}							
							}else{
								// The found pair moves to the end: for a,b,c, j=0 gives "b,c,a"
								// and j=1 gives "a,c,b"; when j is already the last index the
								// method returns with the cell unchanged.
								arrayValues[1] = "";
								for( int k = 0; k < values.Length; k++){
									if(j == values.Length - 1){
										return;
									}else if( j == 0 && k < values.Length - 1){
										arrayValues[1] = arrayValues[1] + values[k + 1] + ",";
									}else if(j == 0 && k == values.Length - 1){	
										arrayValues[1] = arrayValues[1] + values[0];
									}
									if(j != 0){
										if( k == 0){
											arrayValues[1] = values[0] + ",";
										}else if(k != j && k == values.Length - 1 ){
											arrayValues[1] = arrayValues[1] + values[k] + "," + values[j];
										}else if(k != j){
											arrayValues[1] = arrayValues[1] + values[k] + ",";
										}
									}
								}
								inputValue = "{" + arrayValues[1] + "}";
								m_CM.SetCell( i, 7, inputValue.ToString() );
								return;
							}
						}
					}else{
						// A cell with no '{' is replaced by a one-entry list.
						inputValue = "{" + _value + "}";
						m_CM.SetCell( i, 7, inputValue.ToString() );
						return;
					}
				}
			}
		}
		
	}
	
	/// <summary>
	/// 设置音乐
	/// </summary>
	public void SetMusic( int musicFlag){

		// Only the first matching row is updated, unlike SaveGameSetting, which writes every
		// match.
		m_currentAccount = m_CM.GetCell(0, 1);
		for(int i = 0; i < m_CM.Rows ; i++){
			if(string.Equals(m_currentAccount, m_cells[i, 0])){
				m_CM.SetCell( i, 2, musicFlag.ToString());
				return;
			}
		}
	}
	
	/// <summary>
	/// 设置音效
	/// </summary>
	public void SetSound( int soundFlag){
		m_currentAccount = m_CM.GetCell(0, 1);
		for(int i = 0; i < m_CM.Rows ; i++){
			if(string.Equals(m_currentAccount, m_cells[i, 0])){
				m_CM.SetCell( i, 3, soundFlag.ToString() );
				return;
			}
		}
	}

	/// <summary>
	/// 判断当前账户是否已储存
	/// </summary>
	private bool Check( string currentAccount ){
		// Returns true when some row's first column equals the account id reread from cell (0,1).
		m_currentAccount = m_CM.GetCell(0, 1);
		for(int i = 0; i < m_CM.Rows ; i++){
			if(string.Equals(m_currentAccount, m_cells[i, 0])){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// 判断当前选择的服务器是否已经创建角色
	/// </summary>
	public bool HaveRole(string currentServerID){
		m_currentAccount = m_CM.GetCell(0, 1);
		for(int i = 0; i < m_CM.Rows ; i++){
			if(string.Equals(m_currentAccount, m_cells[i, 0])){
				// Splitting on braces and commas turns "{3,7}" into ["", "3", "7", ""], so an
				// exact id match means a role was recorded on that server by SetCreateRoleInfo.
				if (System.Array.IndexOf(m_cells[i, 1].Split(new char[]{'{', '}', ','}), currentServerID) >= 0){
					return true;
				}
			}
		}
		return false;
	}

    public void SetLoadIndex(int value)
    {
        // Writes to every matching row; nothing is written if the account has no row yet.
        m_currentAccount = m_CM.GetCell(0, 1);
        for (int i = 0; i < m_CM.Rows; i++)
        {
            if (string.Equals(m_currentAccount, m_cells[i, 0]))
            {
                m_CM.SetCell(i, 10, value.ToString());
            }
        }
    }
	
	public int GetLoadIndex()
	{
		// Uses the first matching row; an empty cell gives 0, and int.Parse throws on a value that
		// is not numeric.
		m_currentAccount = m_CM.GetCell(0, 1);
		for (int i = 0; i < m_CM.Rows; i++)
		{
			if (string.Equals(m_currentAccount, m_cells[i, 0]))
			{
				if (string.IsNullOrEmpty(m_CM.GetCell(i, 10)))
				{
					return 0;
				}
				else
                {
                    return int.Parse(m_CM.GetCell(i, 10));
				}
			}
		}
		return 0;
	}

    public string GetVersion()
    {
        // Returns null only when the account has no row; an existing row returns column 11 as
        // stored.
        m_currentAccount = m_CM.GetCell(0, 1);
        for (int i = 0; i < m_CM.Rows; i++)
        {
            if (string.Equals(m_currentAccount, m_cells[i, 0]))
            {
                return m_CM.GetCell(i, 11);
            }
        }

        return null;
    }

    public void SetVersion(string version)
    {
        // Like SetLoadIndex, this updates every matching row and adds no row for an unknown
        // account.
        m_currentAccount = m_CM.GetCell(0, 1);
        for (int i = 0; i < m_CM.Rows; i++)
        {
            if (string.Equals(m_currentAccount, m_cells[i, 0]))
            {
                m_CM.SetCell(i, 11, version);
            }
        }
    }
}
