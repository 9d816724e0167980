/*
 * Names guidance settings by Int64 value; only AttachGuidance, 1, is defined.
 */
using TaldaTor.Shared;
using System;

namespace FTM.Shared {
    public enum GuidanceSettingName : Int64 {
        AttachGuidance = 1
    }
}
