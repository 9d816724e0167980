// The other version of the FTW reader (053) holds the enums, field codes and compound-file classes this one shares.
global using TaldaTor.FTM.Import.FTW;
global using TaldaTor.FTM.Import.FTW.CompoundFile;
global using TaldaTor.FTM.Import.FTW.CompoundFile.Storage;
