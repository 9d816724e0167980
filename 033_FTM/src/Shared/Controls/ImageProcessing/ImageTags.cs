namespace FTM.Shared.Controls.ImageProcessing
{
	/// <summary>
	/// The tags for properties stored in image files.
	/// </summary>
	public enum ImageTags
	{
		/// <summary>
		/// TagGpsVer.
		/// </summary>
		TagGpsVer = 0,
		/// <summary>
		/// TagGpsLatitudeRef.
		/// </summary>
		TagGpsLatitudeRef = 1,
		/// <summary>
		/// TagGpsLatitude.
		/// </summary>
		TagGpsLatitude = 2,
		/// <summary>
		/// TagGpsLongitudeRef.
		/// </summary>
		TagGpsLongitudeRef = 3,
		/// <summary>
		/// TagGpsLongitude.
		/// </summary>
		TagGpsLongitude = 4,
		/// <summary>
		/// TagGpsAltitudeRef.
		/// </summary>
		TagGpsAltitudeRef = 5,
		/// <summary>
		/// TagGpsAltitude.
		/// </summary>
		TagGpsAltitude = 6,
		/// <summary>
		/// TagGpsGpsTime.
		/// </summary>
		TagGpsGpsTime = 7,
		/// <summary>
		/// TagGpsGpsSatellites.
		/// </summary>
		TagGpsGpsSatellites = 8,
		/// <summary>
		/// TagGpsGpsStatus.
		/// </summary>
		TagGpsGpsStatus = 9,
		/// <summary>
		/// TagGpsGpsMeasureMode.
		/// </summary>
		TagGpsGpsMeasureMode = 10,
		/// <summary>
		/// TagGpsGpsDop.
		/// </summary>
		TagGpsGpsDop = 11,
		/// <summary>
		/// TagGpsSpeedRef.
		/// </summary>
		TagGpsSpeedRef = 12,
		/// <summary>
		/// TagGpsSpeed.
		/// </summary>
		TagGpsSpeed = 13,
		/// <summary>
		/// TagGpsTrackRef.
		/// </summary>
		TagGpsTrackRef = 14,
		/// <summary>
		/// TagGpsTrack.
		/// </summary>
		TagGpsTrack = 15,
		/// <summary>
		/// TagGpsImgDirRef.
		/// </summary>
		TagGpsImgDirRef = 16,
		/// <summary>
		/// TagGpsImgDir.
		/// </summary>
		TagGpsImgDir = 17,
		/// <summary>
		/// TagGpsMapDatum.
		/// </summary>
		TagGpsMapDatum = 18,
		/// <summary>
		/// TagGpsDestLatRef.
		/// </summary>
		TagGpsDestLatRef = 19,
		/// <summary>
		/// TagGpsDestLat.
		/// </summary>
		TagGpsDestLat = 20,
		/// <summary>
		/// TagGpsDestLongRef.
		/// </summary>
		TagGpsDestLongRef = 21,
		/// <summary>
		/// TagGpsDestLong.
		/// </summary>
		TagGpsDestLong = 22,
		/// <summary>
		/// TagGpsDestBearRef.
		/// </summary>
		TagGpsDestBearRef = 23,
		/// <summary>
		/// TagGpsDestBear.
		/// </summary>
		TagGpsDestBear = 24,
		/// <summary>
		/// TagGpsDestDistRef.
		/// </summary>
		TagGpsDestDistRef = 25,
		/// <summary>
		/// TagGpsDestDist.
		/// </summary>
		TagGpsDestDist = 26,
		/// <summary>
		/// TagGpsProcessingMethod.
		/// </summary>
		TagGpsProcessingMethod = 27,
		/// <summary>
		/// TagGpsAreaInformation.
		/// </summary>
		TagGpsAreaInformation = 28,
		/// <summary>
		/// TagGpsDateStamp.
		/// </summary>
		TagGpsDateStamp = 29,
		/// <summary>
		/// TagGpsDifferential.
		/// </summary>
		TagGpsDifferential = 30,
		/// <summary>
		/// TagExifAttributeInformation.
		/// </summary>
		TagExifAttributeInformation = 0xe1,
		/// <summary>
		/// TagExifExtendedData.
		/// </summary>
		TagExifExtendedData = 0xe2,
		/// <summary>
		/// TagNewSubfileType.
		/// </summary>
		TagNewSubfileType = 0xfe,
		/// <summary>
		/// TagSubfileType.
		/// </summary>
		TagSubfileType = 0xff,
		/// <summary>
		/// TagImageWidth.
		/// </summary>
		TagImageWidth = 0x100,
		/// <summary>
		/// TagImageHeight.
		/// </summary>
		TagImageHeight = 0x101,
		/// <summary>
		/// TagBitsPerSample.
		/// </summary>
		TagBitsPerSample = 0x102,
		/// <summary>
		/// TagCompression.
		/// </summary>
		TagCompression = 0x103,
		/// <summary>
		/// TagPhotometricInterp.
		/// </summary>
		TagPhotometricInterp = 0x106,
		/// <summary>
		/// TagThreshHolding.
		/// </summary>
		TagThreshHolding = 0x107,
		/// <summary>
		/// TagCellWidth.
		/// </summary>
		TagCellWidth = 0x108,
		/// <summary>
		/// TagCellHeight.
		/// </summary>
		TagCellHeight = 0x109,
		/// <summary>
		/// TagFillOrder.
		/// </summary>
		TagFillOrder = 0x10a,
		/// <summary>
		/// TagDocumentName.
		/// </summary>
		TagDocumentName = 0x10d,
		/// <summary>
		/// TagImageDescription.
		/// </summary>
		TagImageDescription = 270,
		/// <summary>
		/// TagEquipMake.
		/// </summary>
		TagEquipMake = 0x10f,
		/// <summary>
		/// TagEquipModel.
		/// </summary>
		TagEquipModel = 0x110,
		/// <summary>
		/// TagStripOffsets.
		/// </summary>
		TagStripOffsets = 0x111,
		/// <summary>
		/// TagOrientation.
		/// </summary>
		TagOrientation = 0x112,
		/// <summary>
		/// TagSamplesPerPixel.
		/// </summary>
		TagSamplesPerPixel = 0x115,
		/// <summary>
		/// TagRowsPerStrip.
		/// </summary>
		TagRowsPerStrip = 0x116,
		/// <summary>
		/// TagStripBytesCount.
		/// </summary>
		TagStripBytesCount = 0x117,
		/// <summary>
		/// TagMinSampleValue.
		/// </summary>
		TagMinSampleValue = 280,
		/// <summary>
		/// TagMaxSampleValue.
		/// </summary>
		TagMaxSampleValue = 0x119,
		/// <summary>
		/// tagXResolution.
		/// </summary>
		tagXResolution = 0x11a,
		/// <summary>
		/// TagYResolution.
		/// </summary>
		TagYResolution = 0x11b,
		/// <summary>
		/// TagPlanarConfig.
		/// </summary>
		TagPlanarConfig = 0x11c,
		/// <summary>
		/// TagPageName.
		/// </summary>
		TagPageName = 0x11d,
		/// <summary>
		/// TagXPosition.
		/// </summary>
		TagXPosition = 0x11e,
		/// <summary>
		/// TagYPosition.
		/// </summary>
		TagYPosition = 0x11f,
		/// <summary>
		/// TagFreeOffset.
		/// </summary>
		TagFreeOffset = 0x120,
		/// <summary>
		/// TagFreeByteCounts.
		/// </summary>
		TagFreeByteCounts = 0x121,
		/// <summary>
		/// TagGrayResponseUnit.
		/// </summary>
		TagGrayResponseUnit = 290,
		/// <summary>
		/// TagGrayResponseCurve.
		/// </summary>
		TagGrayResponseCurve = 0x123,
		/// <summary>
		/// TagT4Option.
		/// </summary>
		TagT4Option = 0x124,
		/// <summary>
		/// TagT6Option.
		/// </summary>
		TagT6Option = 0x125,
		/// <summary>
		/// TagResolutionUnit.
		/// </summary>
		TagResolutionUnit = 0x128,
		/// <summary>
		/// TagPageNumber.
		/// </summary>
		TagPageNumber = 0x129,
		/// <summary>
		/// TagTransferFuncition.
		/// </summary>
		TagTransferFuncition = 0x12d,
		/// <summary>
		/// TagSoftwareUsed.
		/// </summary>
		TagSoftwareUsed = 0x131,
		/// <summary>
		/// TagDateTime.
		/// </summary>
		TagDateTime = 0x132,
		/// <summary>
		/// TagArtist.
		/// </summary>
		TagArtist = 0x13b,
		/// <summary>
		/// TagHostComputer.
		/// </summary>
		TagHostComputer = 0x13c,
		/// <summary>
		/// TagPredictor.
		/// </summary>
		TagPredictor = 0x13d,
		/// <summary>
		/// TagWhitePoint.
		/// </summary>
		TagWhitePoint = 0x13e,
		/// <summary>
		/// TagPrimaryChromaticities.
		/// </summary>
		TagPrimaryChromaticities = 0x13f,
		/// <summary>
		/// TagColorMap.
		/// </summary>
		TagColorMap = 320,
		/// <summary>
		/// TagHalftoneHints.
		/// </summary>
		TagHalftoneHints = 0x141,
		/// <summary>
		/// TagTileWidth.
		/// </summary>
		TagTileWidth = 0x142,
		/// <summary>
		/// TagTileLength.
		/// </summary>
		TagTileLength = 0x143,
		/// <summary>
		/// TagTileOffset.
		/// </summary>
		TagTileOffset = 0x144,
		/// <summary>
		/// TagTileByteCounts.
		/// </summary>
		TagTileByteCounts = 0x145,
		/// <summary>
		/// TagInkSet.
		/// </summary>
		TagInkSet = 0x14c,
		/// <summary>
		/// TagInkNames.
		/// </summary>
		TagInkNames = 0x14d,
		/// <summary>
		/// TagNumberOfInks.
		/// </summary>
		TagNumberOfInks = 0x14e,
		/// <summary>
		/// TagDotRange.
		/// </summary>
		TagDotRange = 0x150,
		/// <summary>
		/// TagTargetPrinter.
		/// </summary>
		TagTargetPrinter = 0x151,
		/// <summary>
		/// TagExtraSamples.
		/// </summary>
		TagExtraSamples = 0x152,
		/// <summary>
		/// TagSampleFormat.
		/// </summary>
		TagSampleFormat = 0x153,
		/// <summary>
		/// TagSMinSampleValue.
		/// </summary>
		TagSMinSampleValue = 340,
		/// <summary>
		/// TagSMaxSampleValue.
		/// </summary>
		TagSMaxSampleValue = 0x155,
		/// <summary>
		/// TagTransferRange.
		/// </summary>
		TagTransferRange = 0x156,
		/// <summary>
		/// TagJPEGProc.
		/// </summary>
		TagJPEGProc = 0x200,
		/// <summary>
		/// TagJPEGInterFormat.
		/// </summary>
		TagJPEGInterFormat = 0x201,
		/// <summary>
		/// TagJPEGInterLength.
		/// </summary>
		TagJPEGInterLength = 0x202,
		/// <summary>
		/// TagJPEGRestartInterval.
		/// </summary>
		TagJPEGRestartInterval = 0x203,
		/// <summary>
		/// TagJPEGLosslessPredictors.
		/// </summary>
		TagJPEGLosslessPredictors = 0x205,
		/// <summary>
		/// TagJPEGPointTransforms.
		/// </summary>
		TagJPEGPointTransforms = 0x206,
		/// <summary>
		/// TagJPEGQTables.
		/// </summary>
		TagJPEGQTables = 0x207,
		/// <summary>
		/// TagJPEGDCTables.
		/// </summary>
		TagJPEGDCTables = 520,
		/// <summary>
		/// TagJPEGACTables.
		/// </summary>
		TagJPEGACTables = 0x209,
		/// <summary>
		/// TagYCbCrCoefficients.
		/// </summary>
		TagYCbCrCoefficients = 0x211,
		/// <summary>
		/// TagYCbCrSubsampling.
		/// </summary>
		TagYCbCrSubsampling = 530,
		/// <summary>
		/// TagYCbCrPositioning.
		/// </summary>
		TagYCbCrPositioning = 0x213,
		/// <summary>
		/// TagREFBlackWhite.
		/// </summary>
		TagREFBlackWhite = 0x214,
		/// <summary>
		/// TagXMLPackets.
		/// </summary>
		TagXMLPackets = 0x2bc,
		/// <summary>
		/// TagGamma.
		/// </summary>
		TagGamma = 0x301,
		/// <summary>
		/// TagICCProfileDescriptor.
		/// </summary>
		TagICCProfileDescriptor = 770,
		/// <summary>
		/// TagSRGBRenderingIntent.
		/// </summary>
		TagSRGBRenderingIntent = 0x303,
		/// <summary>
		/// TagImageTitle.
		/// </summary>
		TagImageTitle = 800,
		/// <summary>
		/// TagResolutionXUnit.
		/// </summary>
		TagResolutionXUnit = 0x5001,
		/// <summary>
		/// TagResolutionYUnit.
		/// </summary>
		TagResolutionYUnit = 0x5002,
		/// <summary>
		/// TagResolutionXLengthUnit.
		/// </summary>
		TagResolutionXLengthUnit = 0x5003,
		/// <summary>
		/// TagResolutionYLengthUnit.
		/// </summary>
		TagResolutionYLengthUnit = 0x5004,
		/// <summary>
		/// TagPrintFlags.
		/// </summary>
		TagPrintFlags = 0x5005,
		/// <summary>
		/// TagPrintFlagsVersion.
		/// </summary>
		TagPrintFlagsVersion = 0x5006,
		/// <summary>
		/// TagPrintFlagsCrop.
		/// </summary>
		TagPrintFlagsCrop = 0x5007,
		/// <summary>
		/// TagPrintFlagsBleedWidth.
		/// </summary>
		TagPrintFlagsBleedWidth = 0x5008,
		/// <summary>
		/// TagPrintFlagsBleedWidthScale.
		/// </summary>
		TagPrintFlagsBleedWidthScale = 0x5009,
		/// <summary>
		/// TagHalftoneLPI.
		/// </summary>
		TagHalftoneLPI = 0x500a,
		/// <summary>
		/// TagHalftoneLPIUnit.
		/// </summary>
		TagHalftoneLPIUnit = 0x500b,
		/// <summary>
		/// TagHalftoneDegree.
		/// </summary>
		TagHalftoneDegree = 0x500c,
		/// <summary>
		/// TagHalftoneShape.
		/// </summary>
		TagHalftoneShape = 0x500d,
		/// <summary>
		/// TagHalftoneMisc.
		/// </summary>
		TagHalftoneMisc = 0x500e,
		/// <summary>
		/// TagHalftoneScreen.
		/// </summary>
		TagHalftoneScreen = 0x500f,
		/// <summary>
		/// TagJPEGQuality.
		/// </summary>
		TagJPEGQuality = 0x5010,
		/// <summary>
		/// TagGridSize.
		/// </summary>
		TagGridSize = 0x5011,
		/// <summary>
		/// TagThumbnailFormat.
		/// </summary>
		TagThumbnailFormat = 0x5012,
		/// <summary>
		/// TagThumbnailWidth.
		/// </summary>
		TagThumbnailWidth = 0x5013,
		/// <summary>
		/// TagThumbnailHeight.
		/// </summary>
		TagThumbnailHeight = 0x5014,
		/// <summary>
		/// TagThumbnailColorDepth.
		/// </summary>
		TagThumbnailColorDepth = 0x5015,
		/// <summary>
		/// TagThumbnailPlanes.
		/// </summary>
		TagThumbnailPlanes = 0x5016,
		/// <summary>
		/// TagThumbnailRawBytes.
		/// </summary>
		TagThumbnailRawBytes = 0x5017,
		/// <summary>
		/// TagThumbnailSize.
		/// </summary>
		TagThumbnailSize = 0x5018,
		/// <summary>
		/// TagThumbnailCompressedSize.
		/// </summary>
		TagThumbnailCompressedSize = 0x5019,
		/// <summary>
		/// TagColorTransferFunction.
		/// </summary>
		TagColorTransferFunction = 0x501a,
		/// <summary>
		/// TagThumbnailData.
		/// </summary>
		TagThumbnailData = 0x501b,
		/// <summary>
		/// TagThumbnailImageWidth.
		/// </summary>
		TagThumbnailImageWidth = 0x5020,
		/// <summary>
		/// TagThumbnailImageHeight.
		/// </summary>
		TagThumbnailImageHeight = 0x5021,
		/// <summary>
		/// TagThumbnailBitsPerSample.
		/// </summary>
		TagThumbnailBitsPerSample = 0x5022,
		/// <summary>
		/// TagThumbnailCompression.
		/// </summary>
		TagThumbnailCompression = 0x5023,
		/// <summary>
		/// TagThumbnailPhotometricInterp.
		/// </summary>
		TagThumbnailPhotometricInterp = 0x5024,
		/// <summary>
		/// TagThumbnailImageDescription.
		/// </summary>
		TagThumbnailImageDescription = 0x5025,
		/// <summary>
		/// TagThumbnailEquipMake.
		/// </summary>
		TagThumbnailEquipMake = 0x5026,
		/// <summary>
		/// TagThumbnailEquipModel.
		/// </summary>
		TagThumbnailEquipModel = 0x5027,
		/// <summary>
		/// TagThumbnailStripOffsets.
		/// </summary>
		TagThumbnailStripOffsets = 0x5028,
		/// <summary>
		/// TagThumbnailOrientation.
		/// </summary>
		TagThumbnailOrientation = 0x5029,
		/// <summary>
		/// TagThumbnailSamplesPerPixel.
		/// </summary>
		TagThumbnailSamplesPerPixel = 0x502a,
		/// <summary>
		/// TagThumbnailRowsPerStrip.
		/// </summary>
		TagThumbnailRowsPerStrip = 0x502b,
		/// <summary>
		/// TagThumbnailStripBytesCount.
		/// </summary>
		TagThumbnailStripBytesCount = 0x502c,
		/// <summary>
		/// TagThumbnailResolutionX.
		/// </summary>
		TagThumbnailResolutionX = 0x502d,
		/// <summary>
		/// TagThumbnailResolutionY.
		/// </summary>
		TagThumbnailResolutionY = 0x502e,
		/// <summary>
		/// TagThumbnailPlanarConfig.
		/// </summary>
		TagThumbnailPlanarConfig = 0x502f,
		/// <summary>
		/// TagThumbnailResolutionUnit.
		/// </summary>
		TagThumbnailResolutionUnit = 0x5030,
		/// <summary>
		/// TagThumbnailTransferFunction.
		/// </summary>
		TagThumbnailTransferFunction = 0x5031,
		/// <summary>
		/// TagThumbnailSoftwareUsed.
		/// </summary>
		TagThumbnailSoftwareUsed = 0x5032,
		/// <summary>
		/// TagThumbnailDateTime.
		/// </summary>
		TagThumbnailDateTime = 0x5033,
		/// <summary>
		/// TagThumbnailArtist.
		/// </summary>
		TagThumbnailArtist = 0x5034,
		/// <summary>
		/// TagThumbnailWhitePoint.
		/// </summary>
		TagThumbnailWhitePoint = 0x5035,
		/// <summary>
		/// TagThumbnailPrimaryChromaticities.
		/// </summary>
		TagThumbnailPrimaryChromaticities = 0x5036,
		/// <summary>
		/// TagThumbnailYCbCrCoefficients.
		/// </summary>
		TagThumbnailYCbCrCoefficients = 0x5037,
		/// <summary>
		/// TagThumbnailYCbCrSubsampling.
		/// </summary>
		TagThumbnailYCbCrSubsampling = 0x5038,
		/// <summary>
		/// TagThumbnailYCbCrPositioning.
		/// </summary>
		TagThumbnailYCbCrPositioning = 0x5039,
		/// <summary>
		/// TagThumbnailRefBlackWhite.
		/// </summary>
		TagThumbnailRefBlackWhite = 0x503a,
		/// <summary>
		/// TagThumbnailCopyRight.
		/// </summary>
		TagThumbnailCopyRight = 0x503b,
		/// <summary>
		/// TagLuminanceTable.
		/// </summary>
		TagLuminanceTable = 0x5090,
		/// <summary>
		/// TagChrominanceTable.
		/// </summary>
		TagChrominanceTable = 0x5091,
		/// <summary>
		/// TagFrameDelay.
		/// </summary>
		TagFrameDelay = 0x5100,
		/// <summary>
		/// TagLoopCount.
		/// </summary>
		TagLoopCount = 0x5101,
		/// <summary>
		/// TagPixelUnit.
		/// </summary>
		TagPixelUnit = 0x5110,
		/// <summary>
		/// TagPixelPerUnitX.
		/// </summary>
		TagPixelPerUnitX = 0x5111,
		/// <summary>
		/// TagPixelPerUnitY.
		/// </summary>
		TagPixelPerUnitY = 0x5112,
		/// <summary>
		/// TagPaletteHistogram.
		/// </summary>
		TagPaletteHistogram = 0x5113,
		/// <summary>
		/// TagWangAnnotations.
		/// </summary>
		TagWangAnnotations = 0x80a4,
		/// <summary>
		/// TagCopyright.
		/// </summary>
		TagCopyright = 0x8298,
		/// <summary>
		/// TagExifExposureTime.
		/// </summary>
		TagExifExposureTime = 0x829a,
		/// <summary>
		/// TagExifFNumber.
		/// </summary>
		TagExifFNumber = 0x829d,
		/// <summary>
		/// TagPhotoshopSettings.
		/// </summary>
		TagPhotoshopSettings = 0x8649,
		/// <summary>
		/// TagExifIFD.
		/// </summary>
		TagExifIFD = 0x8769,
		/// <summary>
		/// TagICCProfile.
		/// </summary>
		TagICCProfile = 0x8773,
		/// <summary>
		/// TagExifExposureProg.
		/// </summary>
		TagExifExposureProg = 0x8822,
		/// <summary>
		/// TagExifSpectralSense.
		/// </summary>
		TagExifSpectralSense = 0x8824,
		/// <summary>
		/// TagGpsIFD.
		/// </summary>
		TagGpsIFD = 0x8825,
		/// <summary>
		/// TagExifISOSpeed.
		/// </summary>
		TagExifISOSpeed = 0x8827,
		/// <summary>
		/// TagExifOECF.
		/// </summary>
		TagExifOECF = 0x8828,
		/// <summary>
		/// TagTimeZoneOffset.
		/// </summary>
		TagTimeZoneOffset = 0x882a,
		/// <summary>
		/// TagExifVer.
		/// </summary>
		TagExifVer = 0x9000,
		/// <summary>
		/// TagExifDTOrig.
		/// </summary>
		TagExifDTOrig = 0x9003,
		/// <summary>
		/// TagExifDTDigitized.
		/// </summary>
		TagExifDTDigitized = 0x9004,
		/// <summary>
		/// TagExifCompConfig.
		/// </summary>
		TagExifCompConfig = 0x9101,
		/// <summary>
		/// TagExifCompBPP.
		/// </summary>
		TagExifCompBPP = 0x9102,
		/// <summary>
		/// TagExifShutterSpeed.
		/// </summary>
		TagExifShutterSpeed = 0x9201,
		/// <summary>
		/// TagExifAperture.
		/// </summary>
		TagExifAperture = 0x9202,
		/// <summary>
		/// TagExifBrightness.
		/// </summary>
		TagExifBrightness = 0x9203,
		/// <summary>
		/// TagExifExposureBias.
		/// </summary>
		TagExifExposureBias = 0x9204,
		/// <summary>
		/// TagExifMaxAperture.
		/// </summary>
		TagExifMaxAperture = 0x9205,
		/// <summary>
		/// TagExifSubjectDist.
		/// </summary>
		TagExifSubjectDist = 0x9206,
		/// <summary>
		/// TagExifMeteringMode.
		/// </summary>
		TagExifMeteringMode = 0x9207,
		/// <summary>
		/// TagExifLightSource.
		/// </summary>
		TagExifLightSource = 0x9208,
		/// <summary>
		/// TagExifFlash.
		/// </summary>
		TagExifFlash = 0x9209,
		/// <summary>
		/// TagExifFocalLength.
		/// </summary>
		TagExifFocalLength = 0x920a,
		/// <summary>
		/// TagSubjectArea.
		/// </summary>
		TagSubjectArea = 0x9214,
		/// <summary>
		/// TagExifMakerNote.
		/// </summary>
		TagExifMakerNote = 0x927c,
		/// <summary>
		/// TagExifUserComment.
		/// </summary>
		TagExifUserComment = 0x9286,
		/// <summary>
		/// TagExifDTSubsec.
		/// </summary>
		TagExifDTSubsec = 0x9290,
		/// <summary>
		/// TagExifDTOrigSS.
		/// </summary>
		TagExifDTOrigSS = 0x9291,
		/// <summary>
		/// TagExifDTDigSS.
		/// </summary>
		TagExifDTDigSS = 0x9292,
		/// <summary>
		/// TagExifFPXVer.
		/// </summary>
		TagExifFPXVer = 0xa000,
		/// <summary>
		/// TagExifColorSpace.
		/// </summary>
		TagExifColorSpace = 0xa001,
		/// <summary>
		/// TagExifPixXDim.
		/// </summary>
		TagExifPixXDim = 0xa002,
		/// <summary>
		/// TagExifPixYDim.
		/// </summary>
		TagExifPixYDim = 0xa003,
		/// <summary>
		/// TagExifRelatedWav.
		/// </summary>
		TagExifRelatedWav = 0xa004,
		/// <summary>
		/// TagExifInterop.
		/// </summary>
		TagExifInterop = 0xa005,
		/// <summary>
		/// TagExifFlashEnergy.
		/// </summary>
		TagExifFlashEnergy = 0xa20b,
		/// <summary>
		/// TagExifSpatialFR.
		/// </summary>
		TagExifSpatialFR = 0xa20c,
		/// <summary>
		/// TagExifFocalXRes.
		/// </summary>
		TagExifFocalXRes = 0xa20e,
		/// <summary>
		/// TagExifFocalYRes.
		/// </summary>
		TagExifFocalYRes = 0xa20f,
		/// <summary>
		/// TagExifFocalResUnit.
		/// </summary>
		TagExifFocalResUnit = 0xa210,
		/// <summary>
		/// TagExifSubjectLoc.
		/// </summary>
		TagExifSubjectLoc = 0xa214,
		/// <summary>
		/// TagExifExposureIndex.
		/// </summary>
		TagExifExposureIndex = 0xa215,
		/// <summary>
		/// TagExifSensingMethod.
		/// </summary>
		TagExifSensingMethod = 0xa217,
		/// <summary>
		/// TagExifFileSource.
		/// </summary>
		TagExifFileSource = 0xa300,
		/// <summary>
		/// TagExifSceneType.
		/// </summary>
		TagExifSceneType = 0xa301,
		/// <summary>
		/// TagExifCfaPattern.
		/// </summary>
		TagExifCfaPattern = 0xa302,
		/// <summary>
		/// TagCustomRendered.
		/// </summary>
		TagCustomRendered = 0xa401,
		/// <summary>
		/// TagExposureMode.
		/// </summary>
		TagExposureMode = 0xa402,
		/// <summary>
		/// TagWhiteBalance.
		/// </summary>
		TagWhiteBalance = 0xa403,
		/// <summary>
		/// TagDigitalZoomRatio.
		/// </summary>
		TagDigitalZoomRatio = 0xa404,
		/// <summary>
		/// TagFocalLengthIn35mmFilm.
		/// </summary>
		TagFocalLengthIn35mmFilm = 0xa405,
		/// <summary>
		/// TagSceneCaptureType.
		/// </summary>
		TagSceneCaptureType = 0xa406,
		/// <summary>
		/// TagGainControl.
		/// </summary>
		TagGainControl = 0xa407,
		/// <summary>
		/// TagContrast.
		/// </summary>
		TagContrast = 0xa408,
		/// <summary>
		/// TagSaturation.
		/// </summary>
		TagSaturation = 0xa409,
		/// <summary>
		/// TagSharpness.
		/// </summary>
		TagSharpness = 0xa40a,
		/// <summary>
		/// TagDeviceSettingDescription.
		/// </summary>
		TagDeviceSettingDescription = 0xa40b,
		/// <summary>
		/// TagSubjectDistanceRange.
		/// </summary>
		TagSubjectDistanceRange = 0xa40c,
		/// <summary>
		/// TagPrintIMData.
		/// </summary>
		TagPrintIMData = 0xc4a5
	};
}
