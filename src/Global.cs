/*
 * Holds shared tuning constants and resource paths. The speeds multiply Time.deltaTime in lerps,
 * and the thresholds are the distances at which an eased value is snapped or reversed. Media paths
 * are built as folder plus name plus extension, for example "Audio/Expert/" + name + ".mp3".
 */
using UnityEngine;

public static class Global {
	public const float CAMERA_ROTATE_SPEED = 3f;
	
	public const float BOOK_ROTATE_SPEED = 3f;
	public const float BOOK_SLAB_ROTATE_SPEED = 5f;
	public const float BOOK_SLAB_ROTATE_THRESHOLD = 20f;

	public const float CONTEXT_PAGE_TOP = 3f;
	public const float CONTEXT_PAGE_BOTTOM = -3f;
	/// <summary>
	/// Equals CONTEXT_PAGE_TOP minus CONTEXT_PAGE_BOTTOM: 3 minus -3 gives 6.
	/// </summary>
	public const float CONTEXT_PAGE_LENGTH = 6f;
	public const float CONTEXT_PAGE_MARGIN = 0.3f;

	/// <summary>
	/// This is a static array, not a const, so any code can change its elements at run time.
	/// </summary>
	public static float[] CONTEXT_PAGE_HEIGHTS = { 0f, 0.9f, 1.2f, 1.5f, 2f };

	public const string DATA_FILE_NAME = "data";
	public const string DATA_VIDEO_EXTENSION = ".ogv";
	public const string DATA_AUDIO_EXTENSION = ".mp3";
	public const string SPRITE_ITEMS_FOLDER = "Sprites/Items/";
	public const string SPRITE_EXPERTS_FOLDER = "Sprites/Experts/";
	public const string DATA_DARWIN_VIDEO_FOLDER = "Video/";
	public const string DATA_EXPERT_VIDEO_FOLDER = "Expert/";
	public const string DATA_BROLL_VIDEO_FOLDER = "Broll/";
	
	public const string DATA_AUDIO_FOLDER = "Audio/";
	public const string DATA_DARWIN_AUDIO_FOLDER = "Audio/Video/";
	public const string DATA_VO_AUDIO_FOLDER = "Audio/Vo/";
	public const string DATA_EXPERT_AUDIO_FOLDER = "Audio/Expert/";
	
	public const float UI_MASK_FADE_SPEED = 6f;
	public const float UI_POS_THRESHOLD = 0.5f;
	public const float UI_MOVE_SPEED = 5f;
	
}
