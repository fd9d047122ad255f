#!/usr/bin/env bash
# Runs a command in a network namespace of its own, where only the loopback interface exists, so
# the multicast discovery and the stand-in LAN camera stay on this machine. It needs root and
# iproute2; without them the command runs as it is, without DALTELIO_NETNS set.
set -u
if [ "$(id -u)" != 0 ] || ! command -v ip > /dev/null || ! ip netns add "daltelio-$$" 2> /dev/null; then
  exec "$@"
fi
trap 'ip netns del "daltelio-$$"' EXIT
ip netns exec "daltelio-$$" ip link set lo up multicast on
ip netns exec "daltelio-$$" ip route add default dev lo
DALTELIO_NETNS=1 ip netns exec "daltelio-$$" "$@"
