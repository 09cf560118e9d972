@echo off
rem Hands an update over to the Updater (001_part): UpdateManager.ApplyUpdate starts this file, which lies in the
rem game's data folder, with the update zip, the game folder and the game's program to restart.
"%~dp0Updater\Updater.exe" %1 %2 %3
