/*
 * Identifies a build file and four preview variants, numbered 0 through 4.
 */
namespace CyraZo.TDBArchive {
	public enum FileIdentifier {
		build_file,
		preview_isometric,
		preview_elevation,
		preview_elevation_greyscale,
		preview_elevation_large
	}
}
