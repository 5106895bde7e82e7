#!/usr/bin/env bash
# Builds the solution and runs its tests. The app tests (the whole app under the text host against the
# backend stand-in) run one class per process: the app keeps process-wide state (the UI loop, the
# analytics services each start adds), so a second app in one process does not start as a first one does.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build GALBERIX.sln
app="StartTests ClubScreenTests ShopSettingsTests StadiumEquipmentTests LeagueLadderFriendsTests MarketScreenTests LineupTests TrainingTests"
filter=""
for c in $app; do filter="$filter&FullyQualifiedName!~GALBERIX.Tests.$c"; done
dotnet test GALBERIX.sln --no-build --filter "${filter#&}"
for c in $app; do
  dotnet test GALBERIX.sln --no-build --filter "FullyQualifiedName~GALBERIX.Tests.$c"
done
