namespace ThermWin
{
	/// <summary>
	/// PROGRAM_DEVICE and WRITE_FLASH have the same value, so the two names cannot be told apart at
	/// run time.
	/// </summary>
	public enum BootLoaderCommands
	{
		// Only available when UNLOCK_CONFIG is finished 
		// Write data to 0xEF(239) locations from 0x00(00) to 0xEE(238)
		PROGRAM_DEVICE		= 5,
		// Unlock configuration
		UNLOCK_CONFIG		= 3,
		// write 64 bytes flash
		WRITE_FLASH			= 5,
		// write 24*2 bytes to eeprom we use addr=4194736...4194783
		WRITE_DATA			= 6,
		// get 24*2 bytes, determining address at 4194784..(+23) get back 24*2 bytes us addr=4194784..(+23 ) we have 24*2+
		GET_DATA			= 7,
		// read only, to indentify, read/write with same encrypt we have blid0+blid1
		GET_BLID			= 9,
		// Read device id programmed in flash
		GET_BLID0			= 0x10,
		GET_BLID1			= 0x11,
		GET_BLID2			= 0x12,
		GET_BLID3			= 0x13,
		GET_BLID4			= 0x14,
		// write L2 EEPROM directly, write 255 will erase the eeprom! we use 4194816..(+31)
		WRITE_EEPROM		= 0x20,
		// get L2 EEPROM directly we use 4194848..(+31)   we have 32+
		GET_EEPROM			= 0x21,
		GET_ENCRYPTED_FF	= 0xFF
	};
}
