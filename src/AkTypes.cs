// 3D spatialization modes.
public enum Ak3DSpatializationMode
{
	/// <summary>
	/// Values are implicit, 0 to 2; inserting a member renumbers the ones after it.
	/// </summary>
	AK_SpatializationMode_None,				// No 3D spatialization (disable 3D spatialization for this game object)
	AK_SpatializationMode_PositionOnly,		// Position-only 3D spatialization
	AK_SpatializationMode_PositionAndOrientation	// Position-and-orientation 3D spatialization. Useful for upmixers.
}

public enum AkActionOnEventType
{
	AkActionOnEventType_Stop = 0,					// Stops the action, resulting in its destruction.
	AkActionOnEventType_Pause = 1,				// Pauses the action.
	AkActionOnEventType_Resume = 2,			// Resumes the paused action.
	AkActionOnEventType_Break = 3,				// Breaks currently playing looping.
	AkActionOnEventType_ReleaseEnvelope = 4	// Releases an envelope associated with an action.
}

public enum AkAudioAPI
{
	AkAPI_Wasapi = 1,											// WASAPI (Windows Vista/7/8)
	AkAPI_XAudio2 = 2,											// XAudio2 (Windows XP/Vista/7/8) (No default plug-in)
	AkAPI_DirectSound = 4,										// DirectSound (Windows XP/Vista/7/8)
	/// <summary>
	/// Combines all three APIs: 1 | 2 | 4 = 7.
	/// </summary>
	AkAPI_Default = AkAPI_Wasapi | AkAPI_XAudio2 | AkAPI_DirectSound				// Use platform-specific defaults
}

public enum AkAudioDeviceState
{
	AkDeviceState_Active = 0x00000001,     // The audio endpoint device is active. That is, the audio adapter that connects to the endpoint device is present and enabled. In addition, if the endpoint device plugs into a jack on the adapter, then the endpoint device is plugged in.
	AkDeviceState_Disabled = 0x00000002,   // The audio endpoint device is disabled. The user has disabled the device in the Windows multimedia control panel.
	AkDeviceState_NotPresent = 0x00000004, // The audio endpoint device is not present because the audio adapter that connects to the endpoint device has been removed from the system, or the user has disabled the adapter device in Device Manager.
	AkDeviceState_Unplugged = 0x00000008,  // The audio endpoint device is unplugged. The audio adapter that contains the jack for the endpoint device is present and enabled, but the endpoint device is not plugged into the jack.
	/// <summary>
	/// Equals 1 | 2 | 4 | 8, every state above.
	/// </summary>
	AkDeviceState_All = 0x0000000F,        // all
}

public enum AkBankContent
{
    AkBankContent_StructureOnly = 0x0,
    AkBankContent_All           = 0x1
}

public enum AkBusHierarchyFlags // flags
{
    /// <summary>
    /// Bits 0, 1 and 7 give 1, 2 and 128; bits 2 to 6 have no named flag.
    /// </summary>
    AkBusHierarchy_Primary   = 1 << 0,
    AkBusHierarchy_Secondary = 1 << 1,

    AkBusHierarchy_IsMaster  = 1 << 7
}

/// These define the channel config type.
public enum AkChannelConfigType
{
	AK_ChannelConfigType_Anonymous = 0x0,		///< Prototype-level channel configurations that only specify the number of channels to use
	AK_ChannelConfigType_Standard = 0x1,		///< Channel configurations described by Wwise standard surround sound setups
	AK_ChannelConfigType_Ambisonic = 0x2		///< Channel configurations described by Wwise ambisonic channel masks
}

// Channel mapping / speaker setup algorithms.
public enum AkChannelOrdering
{
	ChannelOrdering_Standard = 0 ,		// Standard: FrontLeft,FrontRight,FrontCenter,LFE,RearLeft,RearRight,SideLeft,SideRight
	ChannelOrdering_RunTime = 1			// Run-time: As defined at run-time in the AkChannelConfig structure with no particular order.
}

public enum AkConnectionType
{
	ConnectionType_Direct = 0,		// Direct connection (effect in the actor-mixer hierarchy)
	ConnectionType_GameDefSend = 1,	// Game-defined send
	ConnectionType_UserDefSend = 2
}

public enum AkCurveInterpolation
{
	AkCurveInterpolation_Log3 = 0,
	AkCurveInterpolation_Sine = 1,
	AkCurveInterpolation_Log1 = 2,
	AkCurveInterpolation_InvSCurve = 3,
	AkCurveInterpolation_Linear = 4,
	AkCurveInterpolation_SCurve = 5,
	AkCurveInterpolation_Exp1 = 6,
	AkCurveInterpolation_SineRecip = 7,
	AkCurveInterpolation_Exp3 = 8,
	/// <summary>
	/// Alias of Exp3, so two names share the value 8; Enum.ToString on 8 may return either.
	/// </summary>
	AkCurveInterpolation_LastFadeCurve = AkCurveInterpolation_Exp3,
	/// <summary>
	/// Constant lies above LastFadeCurve.
	/// </summary>
	AkCurveInterpolation_Constant = 9
}

public enum AkDiffractionFlags
{
	DiffractionFlags_UseBuiltInParam = 0x01,
	DiffractionFlags_UseObstruction = 0x02,
	DiffractionFlags_CalcEmitterVirtualPosition = 0x08,
	/// <summary>
	/// 0x01 | 0x02 | 0x08 = 0x0B; bit 0x04 has no named flag.
	/// </summary>
	DefaultDiffractionFlags = DiffractionFlags_UseBuiltInParam | DiffractionFlags_UseObstruction | DiffractionFlags_CalcEmitterVirtualPosition
}

// Transition sync.
public enum AkDynamicSequenceType
{
    DynamicSequenceType_SampleAccurate = 0x00,
    DynamicSequenceType_NormalTransition = 0x01
}

// Callback locations.
public enum AkGlobalCallbackLocation
{
	AkGlobalCallbackLocation_Register = 0x01,							// "register" Somewhere within the AK::SoundEngine::RegisterGameObj function.
	AkGlobalCallbackLocation_Begin = 0x02,								// "begin"
	AkGlobalCallbackLocation_PreProcessMessageQueueForRender = 0x04,	// "pre_process_msg"
	AkGlobalCallbackLocation_PostMessagesProcessed = 0x08,				// "post_msg"
	AkGlobalCallbackLocation_BeginRender = 0x10,						// "begin_render"
	AkGlobalCallbackLocation_EndRender = 0x20,							// "end_render"
	AkGlobalCallbackLocation_End = 0x40,								// "end"
	AkGlobalCallbackLocation_Term = 0x80,								// "term" Somewhere within the AK::SoundEngine::Term function.
	AkGlobalCallbackLocation_Monitor = 0x100,							// "monitoring"
	/// <summary>
	/// Num counts the nine locations and is not a flag: 9 has bits 0x01 and 0x08, the same as
	/// Register | PostMessagesProcessed.
	/// </summary>
	AkGlobalCallbackLocation_Num = 9
}

// Group type.
public enum AkGroupType
{
	AkGroupType_Switch = 0,
	AkGroupType_State = 1
}
