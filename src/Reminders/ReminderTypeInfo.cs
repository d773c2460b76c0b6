/*
 * Static helpers for reminders: per-type persisted settings (the disabled flag and the last shown
 * time), the three header brushes, and parsing of command-line arguments into a ReminderType plus
 * a data object for the matching reminder. Settings go through ReminderSettings.Current, and each
 * setter saves right away. Init must run before the brush properties are read, because until then
 * they return null.
 */
using System;
using Microsoft.Win32;
using SearchHelper.Helpers;
using System.Windows.Media;
using System.Text.RegularExpressions;
using SearchHelper.Uninstaller;
using ReminderSystem.Reminders.ReminderDataObjects;
using Common;
using Common.Helpers;


namespace ReminderSystem.Reminders
{
	public static class ReminderTypeInfo
	{
		private static Brush redBrush,
							 orangeBrush,
							 blueBrush;

		#region Reminder Setting
		public static bool GetIsDisabledByUser(ReminderType type)
		{
			var settings = ReminderSettings.Current.GetSettingsForType(type);

			// A type with no settings entry counts as enabled.
			return settings != null ? settings.IsDisabledByUser : false;
		}

		public static void SetIsDisabledByUser(ReminderType type, bool isDisabled)
		{
			var settings = ReminderSettings.Current.GetSettingsForType(type);
			if (settings != null)
			{
				settings.IsDisabledByUser = isDisabled;
			}
			else
			{
				// There is no entry yet, so a new one is added holding only this value; its other
				// fields keep their defaults.
				ReminderSettings.Current.TypedSettings.Add(
					new ReminderSettingsForType
					{
						CurrentType = type,
						IsDisabledByUser = isDisabled
					});
			}

			ReminderSettings.Current.Save();
		}

		public static DateTime? GetLastTimeShown(ReminderType type)
		{
			var settings = ReminderSettings.Current.GetSettingsForType(type);

			// Null both when no entry exists and when the stored time is null.
			return settings != null ? settings.LastTimeShown : null;
		}

		public static void SetLastTimeShown(ReminderType type, DateTime? lastTimeShown)
		{
			var settings = ReminderSettings.Current.GetSettingsForType(type);
			if (settings != null)
			{
				settings.LastTimeShown = lastTimeShown;
			}
			else
			{
				ReminderSettings.Current.TypedSettings.Add(
					new ReminderSettingsForType
					{
						CurrentType = type,
						LastTimeShown = lastTimeShown
					});
			}

			ReminderSettings.Current.Save();
		}
		#endregion

		public static Brush OrangeHeaderBrush
		{
			get { return orangeBrush; }
		}

		public static Brush BlueHeaderBrush
		{
			get { return blueBrush; }
		}

		public static Brush RedHeaderBrush
		{
			get { return redBrush; }
		}

		/// <summary>
		/// Returns true only when args[0] names a known reminder and its extra arguments are
		/// present and valid; otherwise type is None and parsedObject is null. Any exception, such
		/// as an unknown browser name in Enum.Parse, also ends in false.
		/// </summary>
		public static bool TryParseCommandLineArgs(string[] args, out ReminderType type, out object parsedObject)
		{
			if (args != null)
			{
				if (args.Length > 0)
				{
					try
					{
						switch (args[0])
						{
							case "FilesDeleted":
								type = ReminderType.FilesDeleted;
								parsedObject = null;
								return true;
							case "LinkDeleted":
								type = ReminderType.UninstallApp;

								var data = new UninstallData();

								// Without a path, or when no uninstall entry matches it, the case
								// breaks and the method returns false.
								if (args.Length > 1)
								{
									data.LinkPath = args[1];

									ProgramInfo info = ScannerUninstallRegistry.GetUninstallObject(data.LinkPath);

									if (info != null)
									{
										string path = info.DisplayIcon;

										if (!string.IsNullOrEmpty(path))
										{
											// A quoted value keeps only the text between the first
											// two quotes, so "C:\a.exe",0 becomes C:\a.exe.
											if (path[0] == '"')
											{
												path = path.Substring(1);
												path = path.Substring(0, path.IndexOf('"'));
											}

                                            Match m = Regex.Match(path, @"([^,]+),(\d+)");
											if (m.Success)
											{
												// An unquoted path,index value gets a 0 inserted
												// after the comma, so C:\a.exe,2 becomes
												// C:\a.exe,02.
												path = m.Groups[1] + ",0" + m.Groups[2];
											}

											info.Icon = IconHelper.GetIcon(path, true, IconSize.Extra32,
														  FolderType.ApplicationFolder);
										}

										data.AppToUninstall = info;
										data.AppToUninstallName = info.DisplayName;

										parsedObject = data;
										return true;
									}
								}
								break;
							case "AutorunAdded":
								type = ReminderType.AutorunAdded;
								var autorunData = new AutorunItemData();
								// Needs at least three arguments: the verb, the application name,
								// then the start command line.
								if (args.Length > 2)
								{
									autorunData.ApplicationName = args[1];
									autorunData.StartCommandLine = args[2];

									parsedObject = autorunData;
									return true;
								}
								break;
							case "BrowserClosed":
								type = ReminderType.BrowserClosed;

								var browserData = new BrowserData();
								if (args.Length > 1)
								{
									KnownBrowsers browser = (KnownBrowsers)Enum.Parse(typeof(KnownBrowsers), args[1]);

									browserData.KnownBrowser = browser;
									browserData.DisplayName = BrowserInfo.GetInfo(browser).Name;

									parsedObject = browserData;
									return true;
								}
								break;
							case "RegistryDirty":
								type = ReminderType.RegistryDirty;
								var regData = new RegistryData();
								int errorsCount = 0;
								if (args.Length > 1)
								{
									// A non-numeric count makes the case break and return false.
									if (int.TryParse(args[1], out errorsCount))
									{
										regData.ErrorsCount = errorsCount;
										parsedObject = regData;
										return true;
									}
								}
								break;
							case "RegularClean":
								type = ReminderType.RegularClean;
								var regularCleanData = new CleaningData();
								if (args.Length > 1)
								{
									bool cleaned;
									// The flag must parse as a bool; it becomes ShowSize and
									// selects the button text.
									if (bool.TryParse(args[1], out cleaned))
									{
										regularCleanData.ShowSize = cleaned;
										if (cleaned)
										{
											// With true, the size and age are filled only when
											// both the date and the size parse; otherwise the
											// reminder is still returned with the CleaningData
											// defaults. For example, a last clean three days
											// before now gives a TimeWithoutClean of about three
											// days.
											if (args.Length > 3)
											{
												long cleanedSize = 0;
												DateTime lastClean;
												if (DateTime.TryParse(args[2], out lastClean))
												{
													if (long.TryParse(args[3], out cleanedSize))
													{
														regularCleanData.CleanedSize = cleanedSize;
														regularCleanData.TimeWithoutClean = DateTime.Now - lastClean;
													}
												}
											}
										}
										else
										{
											// False marks the size as unknown with -1 and sets a
											// zero elapsed time.
											regularCleanData.CleanedSize = -1;
											regularCleanData.TimeWithoutClean = TimeSpan.Zero;
										}
										parsedObject = regularCleanData;
										return true;
									}
								}
								break;
						}
					}
					catch (Exception)
					{
						type = ReminderType.None;
						parsedObject = null;
						return false;
					}
				}
			}

			type = ReminderType.None;
			parsedObject = null;
			return false;
		}

		public static void Init()
		{
			// Header colours as RGB bytes; this must run before any reminder reads its brush.
			redBrush = new SolidColorBrush(Color.FromRgb(221, 0, 0));
			orangeBrush = new SolidColorBrush(Color.FromRgb(238, 84, 0));
			blueBrush = new SolidColorBrush(Color.FromRgb(1, 156, 255));
		}
	}
}
