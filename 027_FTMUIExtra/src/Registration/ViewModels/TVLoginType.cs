namespace FTM.UI.Extra.Registration.ViewModels
{
    /// <summary>
    /// What the cloud-backup sign-in step knows of the account: nothing (Default), a trial whose
    /// account was never created, an expired trial, or a paid account.
    /// </summary>
    public enum TVLoginType
    {
        Default,
        TrialButNeverCreated,
        TrialButExpired,
        PaidAccount
    }
}
